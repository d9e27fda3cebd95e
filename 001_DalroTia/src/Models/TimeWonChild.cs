using SQLite;
using System;

namespace DalroTia.Models
{
    /// <summary>
    /// Fun time the child used and the credit it cost, kept until the server has it.
    /// </summary>
    public class TimeWonChild
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        public int ChildId { get; set; }
        public int CreditSpent { get; set; }
        public DateTime DateCreated { get; set; }
        public TimeSpan TimeWon { get; set; }
    }
}
