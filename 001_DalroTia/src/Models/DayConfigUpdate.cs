using System;

namespace DalroTia.Models
{
    /// <summary>
    /// Changed values of one time slot, sent back to the server.
    /// </summary>
    public class DayConfigUpdate
    {
        public int Id { get; set; }
        public TimeSpan StartTime { get; set; }
        public TimeSpan EndTime { get; set; }
        public bool IsActivate { get; set; }
    }
}
