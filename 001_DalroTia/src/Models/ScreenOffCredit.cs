using System;

namespace DalroTia.Models
{
    /// <summary>
    /// Credit won while the screen was off, as the static-data client sends it.
    /// </summary>
    public class ScreenOffCredit
    {
        public int ChildId { get; set; }
        public int CoinsWon { get; set; }
        public int TimeOffLine { get; set; }
        public DateTime DateCreated { get; set; }
    }
}
