using SQLite;
using System.Collections.Generic;

namespace DalroTia.Models
{
    /// <summary>
    /// A quiz question (server id). Its propositions are stored in their own table, linked by
    /// Proposition.QuestionId.
    /// </summary>
    public class Question
    {
        [PrimaryKey]
        public int Id { get; set; }
        public int IdSession { get; set; }
        public int IdSubjectParent { get; set; }
        /// <summary>
        /// Questions of status 0, 2 or 3 weigh in the choice of the next session.
        /// </summary>
        public int StatusQuestion { get; set; }
        public string Label { get; set; }
        [Ignore]
        public List<Proposition> Propositions { get; set; }
    }
}
