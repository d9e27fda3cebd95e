namespace DalroTia.Models
{
    /// <summary>
    /// Share of the open questions that belong to one subject (Key).
    /// </summary>
    public class QuestionWeight
    {
        public int Key { get; set; }
        public double Weight { get; set; }
    }
}
