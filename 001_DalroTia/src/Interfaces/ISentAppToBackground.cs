namespace DalroTia.Interfaces
{
    /// <summary>
    /// Sends the app to the background so the child can use other apps during fun time.
    /// </summary>
    public interface ISentAppToBackground
    {
        void GoToBackground();
    }
}
