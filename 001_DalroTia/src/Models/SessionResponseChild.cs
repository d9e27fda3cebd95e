using SQLite;
using System;
using System.Collections.Generic;

namespace DalroTia.Models
{
    /// <summary>
    /// Answers the child gave in one session, kept until they are posted; its answers are stored in
    /// their own table, linked by Answer.SessionResponseChildId.
    /// </summary>
    public class SessionResponseChild
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        public int IdChild { get; set; }
        public int IdSession { get; set; }
        public int IdSubject { get; set; }
        public DateTime DateCreation { get; set; }
        [Ignore]
        public List<Answer> Answers { get; set; }
    }
}
