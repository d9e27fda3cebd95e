namespace DalroTia.Models
{
    /// <summary>
    /// Badge of a child; no member is read yet.
    /// </summary>
    public class Badge
    {
    }
}
