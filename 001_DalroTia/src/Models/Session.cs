using SQLite;
using System;

namespace DalroTia.Models
{
    /// <summary>
    /// A quiz session stored on the child device; Id is given by the local database.
    /// </summary>
    public class Session
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        public string Name { get; set; }
        public DateTime DateCreation { get; set; }
        public bool IsSuccess { get; set; }
        public double Rate { get; set; }
        public int IdSubject { get; set; }
        public int Order { get; set; }
    }
}
