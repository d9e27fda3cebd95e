using Newtonsoft.Json;
using System;

namespace DalroTia.Models
{
    /// <summary>
    /// A gift as the parent sees it. Taken means the child bought it, IsValidated that the parent
    /// handed it over, IsSeen that the parent saw it was taken.
    /// </summary>
    public class Gift
    {
        public int Id { get; set; }
        public int ChildId { get; set; }
        public string Name { get; set; }
        public string Photo { get; set; }
        public int Cost { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
        public bool Taken { get; set; }
        public bool IsSeen { get; set; }
        public bool IsValidated { get; set; }

        /// <summary>
        /// Time left before the end date.
        /// </summary>
        [JsonIgnore]
        public string DurationText => Models.DurationText.Format(EndDate - DateTime.Now);
    }
}
