namespace DalroTia.Models
{
    /// <summary>
    /// A new child as the parent creates it; Parent is the parent id and SchoolYear the school-year id.
    /// </summary>
    public class Child
    {
        public string FullName { get; set; }
        public int Age { get; set; }
        public string Photo { get; set; }
        /// <summary>
        /// "Boy" or "Girl".
        /// </summary>
        public string Gender { get; set; }
        public string Description { get; set; }
        public int Parent { get; set; }
        public int ModeApp { get; set; }
        public int SchoolYear { get; set; }
        public string ActivationCode { get; set; }
    }
}
