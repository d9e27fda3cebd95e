namespace DalroTia.Models
{
    /// <summary>
    /// Password change of a parent.
    /// </summary>
    public class ParentPasswordUpdate
    {
        public int IdParent { get; set; }
        public string OldPassword { get; set; }
        public string NewPassword { get; set; }
    }
}
