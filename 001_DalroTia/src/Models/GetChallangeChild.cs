namespace DalroTia.Models
{
    /// <summary>
    /// Proof the child sends for a challenge: the uploaded photo reference.
    /// </summary>
    public class GetChallangeChild
    {
        public int IdChallenge { get; set; }
        public string Photo { get; set; }
    }
}
