using SQLite;

namespace DalroTia.Models
{
    /// <summary>
    /// One possible answer of a question.
    /// </summary>
    public class Proposition
    {
        [PrimaryKey]
        public int Id { get; set; }
        public int QuestionId { get; set; }
        public string Label { get; set; }
        public bool IsCorrect { get; set; }
    }
}
