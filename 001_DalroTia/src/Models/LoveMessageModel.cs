namespace DalroTia.Models
{
    /// <summary>
    /// A message from the parent shown on the child home.
    /// </summary>
    public class LoveMessageModel
    {
        public int IdChild { get; set; }
        public string Message { get; set; }
    }
}
