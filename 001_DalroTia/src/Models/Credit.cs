namespace DalroTia.Models
{
    /// <summary>
    /// Free credit a parent offers a child.
    /// </summary>
    public class Credit
    {
        public int ChildId { get; set; }
        public int FrequencyId { get; set; }
        public int Value { get; set; }
    }
}
