// Stand-in for Mono.Android: the Android host types the head uses; lifecycle calls are delivered from outside
// through Instrumentation, as the Android system does, and AndroidSystem holds what the system answers and records.
using System;
using System.Collections.Generic;
using Android.AccessibilityServices;
using Android.App.Usage;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;

namespace Android.App
{
    public class Activity : ContextWrapper
    {
        View _contentView;

        public Window Window { get; } = new Window();

        public bool IsFinishing { get; private set; }

        /// <summary>Whether the activity is the root of its task; a test may set it.</summary>
        public bool IsTaskRoot { get; set; } = true;

        protected virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        public virtual void OnBackPressed() => Finish();

        public bool RequestWindowFeature(WindowFeatures featureId) => Window.RequestFeature(featureId);

        public virtual void SetContentView(int layoutResID) =>
            _contentView = LayoutInflater.From(this).Inflate(layoutResID, null);

        public View FindViewById(int id) => _contentView?.FindViewById(id);

        public T FindViewById<T>(int id) where T : View => (T)FindViewById(id);

        public virtual void StartActivityForResult(Intent intent, int requestCode) =>
            AndroidSystem.StartedActivities.Add(new ActivityStart(this, intent, requestCode));

        public virtual void Finish() => IsFinishing = true;

        public virtual void FinishAffinity() => IsFinishing = true;

        internal void PerformCreate(Bundle savedInstanceState) => OnCreate(savedInstanceState);
    }

    public abstract class Service : ContextWrapper
    {
        public virtual void OnCreate()
        {
        }

        public abstract IBinder OnBind(Intent intent);

        public virtual StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId) =>
            StartCommandResult.Sticky;

        public virtual bool OnUnbind(Intent intent) => false;

        public virtual void OnRebind(Intent intent)
        {
        }

        public virtual void OnTaskRemoved(Intent rootIntent)
        {
        }

        public virtual void OnDestroy()
        {
        }

        public void StartForeground(int id, Notification notification) =>
            AndroidSystem.ForegroundNotifications[id] = notification;
    }

    public enum StartCommandResult
    {
        Sticky = 1
    }

    [Flags]
    public enum StartCommandFlags
    {
    }

    public class Application : ContextWrapper
    {
        static Application s_context;

        /// <summary>The application context of the process.</summary>
        public static Context Context => s_context ?? (s_context = new Application());
    }

    /// <summary>Delivers the lifecycle calls, the part the system plays on a device.</summary>
    public class Instrumentation
    {
        public virtual void CallActivityOnCreate(Activity activity, Bundle icicle) => activity.PerformCreate(icicle);

        /// <summary>The system binding an accessibility service the user enabled.</summary>
        public virtual void CallServiceOnConnected(AccessibilityService service) => service.PerformServiceConnected();
    }

    /// <summary>An activity start the app asked for; RequestCode is -1 for a plain StartActivity.</summary>
    public class ActivityStart
    {
        public ActivityStart(Context from, Intent intent, int requestCode)
        {
            From = from;
            Intent = intent;
            RequestCode = requestCode;
        }

        public Context From { get; }

        public Intent Intent { get; }

        public int RequestCode { get; }
    }

    /// <summary>
    /// Stand-in only: the answers the device gives (permissions, installed apps, default apps), which a test sets,
    /// and the calls the app made to the system, which a test reads.
    /// </summary>
    public static class AndroidSystem
    {
        static AndroidSystem() => Reset();

        public static string PackageName => "com.galletec";

        public static int Uid => 10123;

        public static bool CanDrawOverlays { get; set; }

        public static Dictionary<string, string> SecureSettings { get; private set; }

        public static Dictionary<string, AppOpsManagerMode> AppOps { get; private set; }

        public static List<UsageStats> UsageStats { get; private set; }

        public static HashSet<ComponentName> ActiveAdmins { get; private set; }

        public static bool PowerSaveMode { get; set; }

        /// <summary>The installed activities with the intent filter each declares.</summary>
        public static List<ResolveInfo> Activities { get; private set; }

        public static string SystemDialerPackage { get; set; }

        public static string DefaultDialerPackage { get; set; }

        public static string DefaultSmsPackage { get; set; }

        public static List<ActivityStart> StartedActivities { get; private set; }

        public static List<Intent> StartedServices { get; private set; }

        /// <summary>The services the system has created and not yet destroyed, by class.</summary>
        public static Dictionary<Type, Service> RunningServices { get; private set; }

        public static List<Intent> SentBroadcasts { get; private set; }

        public static Dictionary<BroadcastReceiver, IntentFilter> Receivers { get; private set; }

        /// <summary>The views the window manager shows, oldest first.</summary>
        public static List<View> WindowViews { get; private set; }

        public static List<string> Toasts { get; private set; }

        public static Dictionary<string, NotificationChannel> NotificationChannels { get; private set; }

        public static Dictionary<int, Notification> ForegroundNotifications { get; private set; }

        /// <summary>A broadcast the system sends (screen on or off, ...): every receiver registered for its action gets it.</summary>
        public static void Broadcast(Intent intent)
        {
            foreach (var receiver in new List<KeyValuePair<BroadcastReceiver, IntentFilter>>(Receivers))
                if (receiver.Value.HasAction(intent.Action))
                    receiver.Key.OnReceive(Application.Context, intent);
        }

        /// <summary>Back to a fresh device: nothing granted, nothing installed, nothing recorded.</summary>
        public static void Reset()
        {
            CanDrawOverlays = false;
            SecureSettings = new Dictionary<string, string>();
            AppOps = new Dictionary<string, AppOpsManagerMode>();
            UsageStats = new List<UsageStats>();
            ActiveAdmins = new HashSet<ComponentName>();
            PowerSaveMode = false;
            Activities = new List<ResolveInfo>();
            SystemDialerPackage = DefaultDialerPackage = DefaultSmsPackage = null;
            StartedActivities = new List<ActivityStart>();
            StartedServices = new List<Intent>();
            RunningServices = new Dictionary<Type, Service>();
            SentBroadcasts = new List<Intent>();
            Receivers = new Dictionary<BroadcastReceiver, IntentFilter>();
            WindowViews = new List<View>();
            Toasts = new List<string>();
            NotificationChannels = new Dictionary<string, NotificationChannel>();
            ForegroundNotifications = new Dictionary<int, Notification>();
            Build.Brand = "google";
            Build.VERSION.SdkInt = BuildVersionCodes.R;
            Looper.MainLooper.Clear();
        }
    }

    #region Manifest attributes

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public string Icon { get; set; }
        public string Theme { get; set; }
        public LaunchMode LaunchMode { get; set; }
        public bool NoHistory { get; set; }
        public bool MainLauncher { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ServiceAttribute : Attribute
    {
        public string Label { get; set; }
        public string Permission { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class IntentFilterAttribute : Attribute
    {
        public IntentFilterAttribute(string[] actions)
        {
            Actions = actions;
        }

        public string[] Actions { get; }
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class MetaDataAttribute : Attribute
    {
        public MetaDataAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; }
        public string Resource { get; set; }
        public string Value { get; set; }
    }

    #endregion

    #region Notifications and app ops

    public class Notification : Java.Lang.Object
    {
        public string ChannelId { get; private set; }
        public string ContentTitle { get; private set; }
        public int SmallIcon { get; private set; }

        public class Builder : Java.Lang.Object
        {
            readonly Notification _notification = new Notification();

            /// <summary>From API 26 on: below it the device has no such constructor.</summary>
            public Builder(Context context, string channelId)
            {
                if ((int)Android.OS.Build.VERSION.SdkInt < 26)
                    throw new MissingMethodException("Notification.Builder(Context, String)");
                _notification.ChannelId = channelId;
            }

            public Builder(Context context)
            {
            }

            public Builder SetContentTitle(string title)
            {
                _notification.ContentTitle = title;
                return this;
            }

            public Builder SetContentText(string text) => this;

            public Builder SetSmallIcon(int icon)
            {
                _notification.SmallIcon = icon;
                return this;
            }

            public Builder SetAutoCancel(bool autoCancel) => this;

            public Notification Build() => _notification;
        }
    }

    public enum NotificationImportance
    {
        Default = 3
    }

    public enum NotificationVisibility
    {
        Private = 0
    }

    public class NotificationChannel : Java.Lang.Object
    {
        public NotificationChannel(string id, string name, NotificationImportance importance)
        {
            Id = id;
            Name = name;
            Importance = importance;
        }

        public string Id { get; }
        public string Name { get; }
        public NotificationImportance Importance { get; }
        public NotificationVisibility LockscreenVisibility { get; set; }
    }

    public class NotificationManager : Java.Lang.Object
    {
        internal NotificationManager()
        {
        }

        public void CreateNotificationChannel(NotificationChannel channel) =>
            AndroidSystem.NotificationChannels[channel.Id] = channel;
    }

    public enum AppOpsManagerMode
    {
        Allowed = 0,
        Default = 3
    }

    public class AppOpsManager : Java.Lang.Object
    {
        internal AppOpsManager()
        {
        }

        /// <summary>The mode the user gave the operation (AndroidSystem.AppOps), Default when never set.</summary>
        public AppOpsManagerMode CheckOpNoThrow(string op, int uid, string packageName) =>
            uid == AndroidSystem.Uid && packageName == AndroidSystem.PackageName && AndroidSystem.AppOps.TryGetValue(op, out var mode)
                ? mode
                : AppOpsManagerMode.Default;
    }

    #endregion
}

namespace Android.App.Admin
{
    public class DevicePolicyManager : Java.Lang.Object
    {
        public const string ActionAddDeviceAdmin = "android.app.action.ADD_DEVICE_ADMIN";
        public const string ExtraDeviceAdmin = "android.app.extra.DEVICE_ADMIN";
        public const string ExtraAddExplanation = "android.app.extra.ADD_EXPLANATION";

        internal DevicePolicyManager()
        {
        }

        public bool IsAdminActive(ComponentName admin) => AndroidSystem.ActiveAdmins.Contains(admin);

        public void RemoveActiveAdmin(ComponentName admin) => AndroidSystem.ActiveAdmins.Remove(admin);
    }

    public class DeviceAdminReceiver : BroadcastReceiver
    {
        public override void OnReceive(Context context, Intent intent)
        {
        }
    }
}

namespace Android.App.Usage
{
    public enum UsageStatsInterval
    {
        Daily = 0
    }

    public class UsageStats : Java.Lang.Object
    {
        public string PackageName { get; set; }
    }

    public class UsageStatsManager : Java.Lang.Object
    {
        internal UsageStatsManager()
        {
        }

        /// <summary>Today's usage (AndroidSystem.UsageStats), seen only with the usage-access op allowed.</summary>
        public IList<UsageStats> QueryUsageStats(UsageStatsInterval intervalType, long beginTime, long endTime) =>
            AndroidSystem.AppOps.TryGetValue("android:get_usage_stats", out var mode) && mode == AppOpsManagerMode.Allowed
                ? new List<UsageStats>(AndroidSystem.UsageStats)
                : new List<UsageStats>();
    }
}
