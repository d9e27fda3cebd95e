// Stand-in for Mono.Android: contexts, intents, components and the package manager the head uses; what the system
// answers comes from AndroidSystem, and what the app asks of it is recorded there. Started services and explicit
// broadcasts reach the app's own classes, as the system delivers them.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Android.App;
using Android.App.Admin;
using Android.App.Usage;
using Android.Content.PM;
using Android.Content.Res;
using Android.OS;
using Android.Telecom;
using Android.Views;

namespace Android.Content
{
    public abstract class Context : Java.Lang.Object
    {
        public const string WindowService = "window";
        public const string LayoutInflaterService = "layout_inflater";
        public const string DevicePolicyService = "device_policy";
        public const string TelecomService = "telecom";
        public const string NotificationService = "notification";
        public const string AppOpsService = "appops";
        public const string PowerService = "power";

        public virtual string PackageName => AndroidSystem.PackageName;

        public virtual Context ApplicationContext => Android.App.Application.Context;

        public virtual Resources Resources => Resources.App;

        public virtual PackageManager PackageManager => new PackageManager();

        public virtual ContentResolver ContentResolver => new ContentResolver();

        public virtual Java.Lang.Object GetSystemService(string name)
        {
            switch (name)
            {
                case WindowService: return WindowManager.Instance;
                case LayoutInflaterService: return new LayoutInflater(this);
                case DevicePolicyService: return new DevicePolicyManager();
                case TelecomService: return new TelecomManager();
                case NotificationService: return new NotificationManager();
                case AppOpsService: return new AppOpsManager();
                case PowerService: return new PowerManager();
                case "usagestats": return new UsageStatsManager();
                default: return null;
            }
        }

        public virtual void StartActivity(Intent intent) =>
            AndroidSystem.StartedActivities.Add(new ActivityStart(this, intent, -1));

        /// <summary>The system creates the service on its first start, then delivers every start command to it.</summary>
        public virtual ComponentName StartService(Intent service)
        {
            AndroidSystem.StartedServices.Add(service);
            var type = service.Component == null ? null : Java.Lang.Class.TypeOf(service.Component.ClassName);
            if (type != null && typeof(Service).IsAssignableFrom(type))
            {
                if (!AndroidSystem.RunningServices.TryGetValue(type, out var running))
                {
                    AndroidSystem.RunningServices[type] = running = (Service)Activator.CreateInstance(type);
                    running.OnCreate();
                }
                running.OnStartCommand(service, 0, AndroidSystem.StartedServices.Count);
            }
            return service.Component;
        }

        public virtual ComponentName StartForegroundService(Intent service) => StartService(service);

        /// <summary>Stops a running service: the system destroys it.</summary>
        public virtual bool StopService(Intent name)
        {
            var type = name.Component == null ? null : Java.Lang.Class.TypeOf(name.Component.ClassName);
            if (type == null || !AndroidSystem.RunningServices.TryGetValue(type, out var running))
                return false;
            AndroidSystem.RunningServices.Remove(type);
            running.OnDestroy();
            return true;
        }

        /// <summary>An explicit broadcast reaches a new instance of the receiver the manifest declares.</summary>
        public virtual void SendBroadcast(Intent intent)
        {
            AndroidSystem.SentBroadcasts.Add(intent);
            var type = intent.Component == null ? null : Java.Lang.Class.TypeOf(intent.Component.ClassName);
            if (type != null && typeof(BroadcastReceiver).IsAssignableFrom(type))
                ((BroadcastReceiver)Activator.CreateInstance(type)).OnReceive(Android.App.Application.Context, intent);
        }

        public virtual Intent RegisterReceiver(BroadcastReceiver receiver, IntentFilter filter)
        {
            AndroidSystem.Receivers[receiver] = filter;
            return null;
        }

        public virtual void UnregisterReceiver(BroadcastReceiver receiver)
        {
            if (!AndroidSystem.Receivers.Remove(receiver))
                throw new ArgumentException("Receiver not registered: " + receiver);
        }
    }

    public class ContextWrapper : Context
    {
        Context _base;

        public Context BaseContext => _base ?? (_base = new ContextImpl());

        class ContextImpl : Context
        {
        }
    }

    [Flags]
    public enum ActivityFlags
    {
        ClearTop = 0x04000000,
        NewTask = 0x10000000
    }

    public class Intent : Java.Lang.Object
    {
        public const string ActionMain = "android.intent.action.MAIN";
        public const string ActionScreenOn = "android.intent.action.SCREEN_ON";
        public const string ActionScreenOff = "android.intent.action.SCREEN_OFF";
        public const string ActionUserPresent = "android.intent.action.USER_PRESENT";
        public const string ActionDelete = "android.intent.action.DELETE";
        public const string ActionPick = "android.intent.action.PICK";
        public const string ActionView = "android.intent.action.VIEW";
        public const string CategoryHome = "android.intent.category.HOME";
        public const string CategoryLauncher = "android.intent.category.LAUNCHER";

        readonly List<string> _categories = new List<string>();
        readonly Dictionary<string, object> _extras = new Dictionary<string, object>();

        public Intent()
        {
        }

        public Intent(string action) : this(action, null)
        {
        }

        public Intent(string action, Android.Net.Uri uri)
        {
            Action = action;
            Data = uri;
        }

        public Intent(Context packageContext, Type type)
        {
            Component = new ComponentName(packageContext, Java.Lang.Class.FromType(type));
        }

        public string Action { get; }

        public Android.Net.Uri Data { get; private set; }

        public ActivityFlags Flags { get; private set; }

        public ComponentName Component { get; private set; }

        public ICollection<string> Categories => _categories;

        public Intent AddCategory(string category)
        {
            _categories.Add(category);
            return this;
        }

        public Intent SetFlags(ActivityFlags flags)
        {
            Flags = flags;
            return this;
        }

        public Intent AddFlags(ActivityFlags flags)
        {
            Flags |= flags;
            return this;
        }

        public Intent SetData(Android.Net.Uri data)
        {
            Data = data;
            return this;
        }

        public Intent SetClassName(string packageName, string className) =>
            SetComponent(new ComponentName(packageName, className));

        public Intent SetComponent(ComponentName component)
        {
            Component = component;
            return this;
        }

        public Intent PutExtra(string name, string value)
        {
            _extras[name] = value;
            return this;
        }

        public Intent PutExtra(string name, IParcelable value)
        {
            _extras[name] = value;
            return this;
        }

        public string GetStringExtra(string name) => _extras.TryGetValue(name, out var value) ? value as string : null;

        public Java.Lang.Object GetParcelableExtra(string name) =>
            _extras.TryGetValue(name, out var value) ? value as Java.Lang.Object : null;
    }

    public class IntentFilter : Java.Lang.Object
    {
        readonly List<string> _actions = new List<string>();
        readonly List<string> _categories = new List<string>();

        public IntentFilter(string action)
        {
            AddAction(action);
        }

        public void AddAction(string action) => _actions.Add(action);

        public void AddCategory(string category) => _categories.Add(category);

        public bool HasAction(string action) => _actions.Contains(action);

        public bool HasCategory(string category) => _categories.Contains(category);
    }

    public abstract class BroadcastReceiver : Java.Lang.Object
    {
        public abstract void OnReceive(Context context, Intent intent);
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class BroadcastReceiverAttribute : Attribute
    {
        public string Permission { get; set; }
        public bool Enabled { get; set; }
        public bool Exported { get; set; }
    }

    public sealed class ComponentName : Java.Lang.Object, IParcelable
    {
        public ComponentName(string pkg, string cls)
        {
            PackageName = pkg;
            ClassName = cls;
        }

        public ComponentName(Context pkg, Java.Lang.Class cls) : this(pkg.PackageName, cls.Name)
        {
        }

        public string PackageName { get; }

        public string ClassName { get; }

        /// <summary>"package/class"; a class name starting with '.' is relative to the package.</summary>
        public static ComponentName UnflattenFromString(string str)
        {
            int sep = str.IndexOf('/');
            if (sep < 0 || sep + 1 >= str.Length)
                return null;
            string pkg = str.Substring(0, sep);
            string cls = str.Substring(sep + 1);
            return new ComponentName(pkg, cls[0] == '.' ? pkg + cls : cls);
        }

        public string FlattenToString() => PackageName + "/" + ClassName;

        public override bool Equals(object obj) =>
            obj is ComponentName other && other.PackageName == PackageName && other.ClassName == ClassName;

        public override int GetHashCode() => (PackageName + "/" + ClassName).GetHashCode();
    }

    public class ContentResolver : Java.Lang.Object
    {
        internal ContentResolver()
        {
        }
    }
}

namespace Android.Content.PM
{
    [Flags]
    public enum PackageInfoFlags
    {
        GetActivities = 0x1,
        GetMetaData = 0x80,
        MatchDefaultOnly = 0x10000
    }

    public enum LaunchMode
    {
        SingleTop = 1,
        SingleInstance = 3
    }

    public class ActivityInfo : Java.Lang.Object
    {
        public string PackageName { get; set; }

        public string Name { get; set; }
    }

    /// <summary>An installed activity and the intent filter it declares.</summary>
    public class ResolveInfo : Java.Lang.Object
    {
        public ActivityInfo ActivityInfo { get; set; }

        public IntentFilter Filter { get; set; }
    }

    /// <summary>Answers from the installed activities in AndroidSystem.Activities.</summary>
    public class PackageManager : Java.Lang.Object
    {
        internal PackageManager()
        {
        }

        public IList<ResolveInfo> QueryIntentActivities(Intent intent, PackageInfoFlags flags) =>
            AndroidSystem.Activities.Where(r => Matches(r, intent)).ToList();

        public ResolveInfo ResolveActivity(Intent intent, PackageInfoFlags flags) =>
            AndroidSystem.Activities.FirstOrDefault(r => Matches(r, intent));

        public ActivityInfo GetActivityInfo(ComponentName component, PackageInfoFlags flags) =>
            AndroidSystem.Activities.Select(r => r.ActivityInfo)
                .FirstOrDefault(a => a.PackageName == component.PackageName && a.Name == component.ClassName)
            ?? throw new NameNotFoundException(component.FlattenToString());

        static bool Matches(ResolveInfo info, Intent intent)
        {
            if (intent.Component != null)
                return info.ActivityInfo.PackageName == intent.Component.PackageName && info.ActivityInfo.Name == intent.Component.ClassName;
            return info.Filter != null && info.Filter.HasAction(intent.Action) && intent.Categories.All(info.Filter.HasCategory);
        }

        public class NameNotFoundException : Exception
        {
            public NameNotFoundException(string name) : base(name)
            {
            }
        }
    }
}

namespace Android.Content.Res
{
    /// <summary>The app's resources, named by the Resource class its assembly declares (ResourceDesignerAttribute).</summary>
    public class Resources : Java.Lang.Object
    {
        internal static readonly Resources App = new Resources();

        static Type s_designer;

        internal Resources()
        {
        }

        public Android.Util.DisplayMetrics DisplayMetrics { get; } = new Android.Util.DisplayMetrics();

        /// <summary>The id of a resource by name and type ("drawable", "layout", "id", ...), 0 when there is none.</summary>
        public int GetIdentifier(string name, string defType, string defPackage)
        {
            var field = Kind(defType)?.GetField(name, BindingFlags.Public | BindingFlags.Static);
            return field != null ? (int)field.GetValue(null) : 0;
        }

        /// <summary>A drawable resource, decoded as a bitmap of 24 dp square.</summary>
        public Android.Graphics.Drawables.Drawable GetDrawable(int id)
        {
            if (NameOf("drawable", id) == null)
                throw new NotFoundException("Resource ID #0x" + id.ToString("x"));
            int size = (int)(24 * DisplayMetrics.Density);
            return new Android.Graphics.Drawables.BitmapDrawable(this, new Android.Graphics.Bitmap(size, size));
        }

        internal string NameOf(string type, int id) =>
            Kind(type)?.GetFields(BindingFlags.Public | BindingFlags.Static)
                .FirstOrDefault(f => f.FieldType == typeof(int) && (int)f.GetValue(null) == id)?.Name;

        internal static Assembly AppAssembly => Designer()?.Assembly;

        static Type Kind(string type) =>
            Designer()?.GetNestedTypes().FirstOrDefault(t => string.Equals(t.Name, type, StringComparison.OrdinalIgnoreCase));

        static Type Designer()
        {
            if (s_designer != null)
                return s_designer;
            foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                var attribute = assembly.IsDynamic ? null : assembly.GetCustomAttribute<Android.Runtime.ResourceDesignerAttribute>();
                if (attribute != null && attribute.IsApplication)
                    return s_designer = assembly.GetType(attribute.FullName);
            }
            return null;
        }

        public class NotFoundException : Exception
        {
            public NotFoundException(string message) : base(message)
            {
            }
        }
    }
}
