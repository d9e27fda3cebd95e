namespace DalroTia.Models
{
    /// <summary>
    /// Average of one pupil of the same school year; Id is the child id.
    /// </summary>
    public class AverageComparison
    {
        public int Id { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// Percentage, 0 to 100.
        /// </summary>
        public float Average { get; set; }
        public double AveragePerc => Average / 100.0;
        public string AverageValue => Average == 0 ? "0%" : string.Format("{0:#}%", Average);
    }
}
