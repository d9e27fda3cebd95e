namespace DalroTia.Models
{
    /// <summary>
    /// Upper limits the parent may give: challenge reward, free credit per day and gift cost.
    /// </summary>
    public class ConfigMaxValue
    {
        public int MaxChallenge { get; set; }
        public int MaxFreeCredit { get; set; }
        public int MaxGift { get; set; }
    }
}
