namespace DalroTia.Models
{
    /// <summary>
    /// Login of a parent (the password is the provider user id for Google and Facebook).
    /// </summary>
    public class UserLogin
    {
        public string Email { get; set; }
        public string Password { get; set; }
    }
}
