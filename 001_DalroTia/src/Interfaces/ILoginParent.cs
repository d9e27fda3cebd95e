namespace DalroTia.Interfaces
{
    /// <summary>
    /// Registered for the parent login screens; it declares no member.
    /// </summary>
    public interface ILoginParent
    {
    }
}
