namespace DalroTia.Models
{
    /// <summary>
    /// Changed profile of an existing child.
    /// </summary>
    public class ChildUpdate
    {
        public int Id { get; set; }
        public string FullName { get; set; }
        public int Age { get; set; }
        public string Photo { get; set; }
        public string Gender { get; set; }
        public string Description { get; set; }
        public int SchoolYear { get; set; }
    }
}
