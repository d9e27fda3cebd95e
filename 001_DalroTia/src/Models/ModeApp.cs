namespace DalroTia.Models
{
    /// <summary>
    /// A run mode of the child app; Label is "AutoPilot", "Revision" or "Holiday".
    /// </summary>
    public class ModeApp
    {
        public int Id { get; set; }
        public string Label { get; set; }
        public string Name { get; set; }
    }
}
