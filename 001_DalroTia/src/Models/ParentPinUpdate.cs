namespace DalroTia.Models
{
    /// <summary>
    /// New PIN of a parent.
    /// </summary>
    public class ParentPinUpdate
    {
        public int IdParent { get; set; }
        public string Pin { get; set; }
    }
}
