namespace DalroTia.Models
{
    /// <summary>
    /// Profile of the logged parent.
    /// </summary>
    public class ParentInfo
    {
        public string FirstName { get; set; }
        public string Pin { get; set; }
    }
}
