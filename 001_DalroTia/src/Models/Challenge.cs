using Newtonsoft.Json;
using System;
using Xamarin.Forms;

namespace DalroTia.Models
{
    /// <summary>
    /// A challenge of a child. Taken means the child sent a proof (PhotoProof), IsValidate that the
    /// parent accepted it. The remaining-time members are worked out from the dates.
    /// </summary>
    public class Challenge
    {
        public int Id { get; set; }
        public int ChildId { get; set; }
        public string Name { get; set; }
        public string Photo { get; set; }
        public int Value { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
        public bool Taken { get; set; }
        public bool IsValidate { get; set; }
        public string PhotoProof { get; set; }

        [JsonIgnore]
        public ImageSource PhotoProofImageSource => PhotoProof;

        [JsonIgnore]
        public string RemainingTimeText => DurationText.Format(EndDate - DateTime.Now);

        /// <summary>
        /// Share of the challenge period still left, from 1 at the start to 0 at the end.
        /// </summary>
        [JsonIgnore]
        public double RemainingTimePercentage
        {
            get
            {
                var total = (EndDate - StartDate).TotalMinutes;
                if (total <= 0)
                    return 0;
                return Math.Min(1, Math.Max(0, (EndDate - DateTime.Now).TotalMinutes / total));
            }
        }
    }
}
