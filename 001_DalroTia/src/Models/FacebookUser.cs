namespace DalroTia.Models
{
    /// <summary>
    /// User returned by the Facebook sign-in.
    /// </summary>
    public class FacebookUser
    {
        public string Id { get; set; }
        public string Email { get; set; }
        public string FirstName { get; set; }
    }
}
