using SQLite;
using System;

namespace DalroTia.Models
{
    /// <summary>
    /// Credit won while the screen was off, kept until the server has it.
    /// </summary>
    public class OfflineCredit
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        public int ChildId { get; set; }
        public int CoinsWon { get; set; }
        /// <summary>
        /// Minutes with the screen off.
        /// </summary>
        public int TimeOffLine { get; set; }
        public DateTime DateCreated { get; set; }
    }
}
