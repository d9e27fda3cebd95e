namespace DalroTia.Models
{
    /// <summary>
    /// A chapter of a subject; no member is read yet.
    /// </summary>
    public class Subject
    {
    }
}
