namespace DalroTia.Models
{
    /// <summary>
    /// Overall average of the child for a period.
    /// </summary>
    public class AverageTotal
    {
        /// <summary>
        /// Percentage, 0 to 100.
        /// </summary>
        public double AveragePercentage { get; set; }
        /// <summary>
        /// Mark out of 20.
        /// </summary>
        public double AverageValue { get; set; }
        public string AverageValueFormatted => string.Format("{0:0.#}", AverageValue);
        public string AveragePercentageFormatted => string.Format("{0:0}", AveragePercentage);
    }
}
