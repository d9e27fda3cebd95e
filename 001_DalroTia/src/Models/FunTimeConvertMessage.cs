namespace DalroTia.Models
{
    /// <summary>
    /// Result of a credit to fun-time conversion and the message to show about it.
    /// </summary>
    public class FunTimeConvertMessage
    {
        public bool DisplayMsg { get; set; }
        public double CreditToConvert { get; set; }
        public int TimeMinutes { get; set; }
        public string TitleMsg { get; set; }
        public string BodyMsg { get; set; }
    }
}
