namespace DalroTia.ViewModels
{
    /// <summary>
    /// Steps for the overlay permission: entries with IdPermission 1, sorted by Photo.
    /// </summary>
    public class OverlayPermissionViewModel : DeviceAdminPermissionViewModel
    {
        public OverlayPermissionViewModel() : base(1)
        {
        }
    }
}
