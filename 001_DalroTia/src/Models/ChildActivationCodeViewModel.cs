namespace DalroTia.Models
{
    /// <summary>
    /// Reply to a child creation: its id and the code that links its device.
    /// </summary>
    public class ChildActivationCodeViewModel
    {
        public int IdChild { get; set; }
        public string ActivationCode { get; set; }
    }
}
