namespace DalroTia.Models
{
    /// <summary>
    /// A new parent account.
    /// </summary>
    public class Parent
    {
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Email { get; set; }
        public string Password { get; set; }
        public string PinCode { get; set; }
    }
}
