using SQLite;

namespace DalroTia.Models
{
    /// <summary>
    /// Average of the child in one program (server id), for a subject.
    /// </summary>
    public class AveragePrograms
    {
        [PrimaryKey]
        public int Id { get; set; }
        public int IdSubject { get; set; }
        public string Program { get; set; }
        /// <summary>
        /// Percentage, 0 to 100.
        /// </summary>
        public double Average { get; set; }
        public double AveragePerc => Average / 100.0;
        public string AverageValue => Average == 0 ? "0%" : string.Format("{0:#}%", Average);
    }
}
