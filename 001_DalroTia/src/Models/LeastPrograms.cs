/*
 * Holds one program's right and wrong answer counts and its average score as read from JSON, then
 * derives a fraction and a percent label from that average.
 */
using Newtonsoft.Json;

namespace DalroTia.Models
{
    public class LeastPrograms
    {
        [JsonProperty("totalCount")]
        public long TotalCount { get; set; }

        [JsonProperty("correctCount")]
        public long CorrectCount { get; set; }

        [JsonProperty("falseCount")]
        public long FalseCount { get; set; }

        [JsonProperty("program")]
        public string Program { get; set; }

        [JsonProperty("average")]
        public double Average { get; set; }
        public double AveragePerc => (Average/ 100.0);
        /// <summary>
        /// Average 74.6 shows "75%", since "#" rounds to a whole number; zero is spelled out as
        /// "0%" because "#" alone would print nothing.
        /// </summary>
        public string AverageValue { get { return Average == 0 ? "0%" : string.Format("{0:#}%", Average); } }
    }
}
