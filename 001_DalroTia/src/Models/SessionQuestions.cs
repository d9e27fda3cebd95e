using System.Collections.Generic;

namespace DalroTia.Models
{
    /// <summary>
    /// A quiz session as the server sends it: the subject, its order and its questions.
    /// </summary>
    public class SessionQuestions
    {
        public int IdSubject { get; set; }
        public int Order { get; set; }
        public List<Question> Questions { get; set; }
    }
}
