using Android.App;
using Android.App.Admin;
using Android.Content;

namespace DalroTia.Droid
{
    /// <summary>
    /// Device administrator component. While it is active the app cannot be uninstalled, so it is
    /// removed before the uninstall screen opens.
    /// </summary>
    [BroadcastReceiver(Permission = "android.permission.BIND_DEVICE_ADMIN")]
    [MetaData("android.app.device_admin", Resource = "@xml/device_admin")]
    [IntentFilter(new[] { "android.app.action.DEVICE_ADMIN_ENABLED" })]
    public class DeviceAdmin : DeviceAdminReceiver
    {
    }
}
