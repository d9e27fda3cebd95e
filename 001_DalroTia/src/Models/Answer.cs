using SQLite;

namespace DalroTia.Models
{
    /// <summary>
    /// The proposition the child chose for one question.
    /// </summary>
    public class Answer
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        public int SessionResponseChildId { get; set; }
        public int IdQuestion { get; set; }
        public int IdProposition { get; set; }
        public bool IsCorrect { get; set; }
    }
}
