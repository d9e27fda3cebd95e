namespace DalroTia.Interfaces
{
    /// <summary>
    /// Contract of DalroTia.Utils.WatchDogServices, which only holds the child services; the
    /// synchronisation itself is DalroTia.Services.IWatchDogServices.
    /// </summary>
    public interface IWatchDogServices
    {
    }
}
