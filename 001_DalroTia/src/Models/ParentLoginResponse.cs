namespace DalroTia.Models
{
    /// <summary>
    /// Reply to a login or registration: the parent id and the API credentials, Base64-encoded.
    /// </summary>
    public class ParentLoginResponse
    {
        public int ParentId { get; set; }
        public string AuthenticationUsername { get; set; }
        public string AuthenticationPassword { get; set; }
    }
}
