/*
 * Runs a started foreground service that cannot be bound and posts its notification once per
 * instance. When it is destroyed during a child session, it asks RestartServiceReceiver for a
 * restart. OnCreate prepares the notification channel on API 26 and later. OnStartCommand posts
 * the notification under NOTIFICATION_ID and uses IsRunningService to skip repeated starts.
 */
using CommonServiceLocator;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using DalroTia.Droid.BroadcastReceivers;
using DalroTia.Utils;
using Xamarin.Forms;
using Application = Android.App.Application;
using View = Android.Views.View;

namespace DalroTia.Droid
{
    [Service(Label = "BackgroundService")]
    public class BackgroundService : Service
    {
        #region Fieldes        
        /// <summary>
        /// Guards OnStartCommand: later start requests return Sticky without posting the
        /// notification again. Reset in OnDestroy.
        /// </summary>
        private bool IsRunningService = false;
        private Context context;
        NotificationManager manager;
        Intent startMain;

        Intent intentblockApps = new Intent();
        /// <summary>
        /// Window type chosen in OnCreate by API level: ApplicationOverlay from 26 on, Phone before
        /// that.
        /// </summary>
        WindowManagerTypes manageType = WindowManagerTypes.ApplicationOverlay;
        const int NOTIFICATION_ID = 1;

        #endregion

        #region Methods
        /// <summary>
        /// Resource ID passed as the notification's small icon.
        /// </summary>
        int SmallIcon
        {
            get
            {
                return 17301595;
            }
        }
        /// <summary>
        /// Fetches the NotificationManager on first use and reuses it afterwards.
        /// </summary>
        NotificationManager Manager
        {
            get
            {
                if (manager == null)
                {
                    manager = (NotificationManager)GetSystemService(Context.NotificationService);
                }
                return manager;
            }
        }
        #endregion

        #region Overrides
        public override void OnCreate()
        {
            base.OnCreate();
            context = Application.Context;
            startMain = new Intent(Intent.ActionMain);
            startMain.AddCategory(Intent.CategoryHome);
            startMain.SetFlags(ActivityFlags.NewTask);

            intentblockApps = new Intent(context, typeof(BlockAppActivity));
            intentblockApps.SetFlags(ActivityFlags.NewTask);
            if (((int)Android.OS.Build.VERSION.SdkInt) >= 26)
            {
                manageType = WindowManagerTypes.ApplicationOverlay;
                // The channel ID "default" must match the ID given to the notification builder in
                // OnStartCommand.
                NotificationChannel chan = new NotificationChannel("default", "Device in control by Galletec", NotificationImportance.Default);
                chan.LockscreenVisibility = NotificationVisibility.Private;
                Manager.CreateNotificationChannel(chan);

            }
            else
            {
                manageType = WindowManagerTypes.Phone;

            }
        }
        public override IBinder OnBind(Intent intent)
        {
            return null;
        }
        public override StartCommandResult OnStartCommand(Intent intent, [GeneratedEnum] StartCommandFlags flags, int startId)
        {
            if (IsRunningService)
            {
                return StartCommandResult.Sticky;
            }

            // The builder with a channel ID exists only from API 26 on, like the channel itself.
            var notification = (((int)Android.OS.Build.VERSION.SdkInt) >= 26 ? new Notification.Builder(ApplicationContext, "default") : new Notification.Builder(ApplicationContext))
                .SetContentTitle("All Application are blocked with GalleTec")
                .SetContentText("Try to have coins")
                .SetSmallIcon(SmallIcon)
                .SetAutoCancel(true)
                .Build();
            // StartForeground ties the notification to the service. Sticky asks the system to
            // recreate the service after it is killed.
            StartForeground(NOTIFICATION_ID, notification);
            IsRunningService = true;
            return StartCommandResult.Sticky;
        }

        private void ReturnClick(IWindowManager windowmanager, View view)
        {
            windowmanager.RemoveView(view);
            StartActivity(startMain);
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
            IsRunningService = false;

            // A restart is requested only while a child session is active.
            if (Settings._IsChildSession)
            {
                SendBroadcast(new Intent(context, typeof(RestartServiceReceiver)));
            }

        }



        public override void OnTaskRemoved(Intent rootIntent)
        {
            base.OnTaskRemoved(rootIntent);

            // Below API 26, removing the task also broadcasts the restart. From 26 on, only
            // OnDestroy sends it.
            if (((int)Android.OS.Build.VERSION.SdkInt) < 26)
            {
                if (Settings._IsChildSession)
                {
                    SendBroadcast(new Intent(context, typeof(RestartServiceReceiver)));
                }
            }
            

        }
        #endregion
    }
}
