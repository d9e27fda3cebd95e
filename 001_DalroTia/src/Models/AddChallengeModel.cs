using System;

namespace DalroTia.Models
{
    /// <summary>
    /// A new challenge; Frequency is 0 once, 1 daily, 2 weekly. Dates are sent as UTC.
    /// </summary>
    public class AddChallengeModel
    {
        public string Name { get; set; }
        public string Photo { get; set; }
        public int Value { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
        public int ChildId { get; set; }
        public bool IsActivated { get; set; }
        public int Frequency { get; set; }
    }
}
