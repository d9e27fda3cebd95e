using Android.Content;
using Android.OS;

namespace DalroTia.Droid.BroadcastReceivers
{
    /// <summary>
    /// Restarts BackgroundService when it asks for it on being destroyed during a child session.
    /// From API 26 on a background app may only start it as a foreground service.
    /// </summary>
    [BroadcastReceiver(Enabled = true, Exported = false)]
    public class RestartServiceReceiver : BroadcastReceiver
    {
        public override void OnReceive(Context context, Intent intent)
        {
            var serviceIntent = new Intent(context, typeof(BackgroundService));
            if (((int)Build.VERSION.SdkInt) >= 26)
            {
                context.StartForegroundService(serviceIntent);
            }
            else
            {
                context.StartService(serviceIntent);
            }
        }
    }
}
