namespace DalroTia.Models
{
    /// <summary>
    /// A frequency of the reference data (once, daily, weekly...).
    /// </summary>
    public class Frequency
    {
        public int Id { get; set; }
        public string Label { get; set; }
        public string Backgrouncolor { get; set; }
    }
}
