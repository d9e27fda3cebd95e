// Stand-in for Mono.Android: device facts, the main looper and the system settings the head reads; the looper's
// clock stands still until a test moves it (Looper.RunFor), so delayed posts run when the test says.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;

namespace Android.OS
{
    public enum BuildVersionCodes
    {
        R = 30
    }

    public static class Build
    {
        /// <summary>The device brand; a test may set it.</summary>
        public static string Brand { get; set; } = "google";

        public static class VERSION
        {
            /// <summary>The API level; a test may set it.</summary>
            public static BuildVersionCodes SdkInt { get; set; } = BuildVersionCodes.R;
        }
    }

    public class Bundle : Java.Lang.Object
    {
    }

    public interface IBinder : Android.Runtime.IJavaObject
    {
    }

    public interface IParcelable : Android.Runtime.IJavaObject
    {
    }

    public static class Process
    {
        public static int MyUid() => AndroidSystem.Uid;
    }

    public class PowerManager : Java.Lang.Object
    {
        internal PowerManager()
        {
        }

        public bool IsPowerSaveMode => AndroidSystem.PowerSaveMode;
    }

    /// <summary>The message queue of a thread; here the one main queue, on a clock a test moves.</summary>
    public class Looper : Java.Lang.Object
    {
        readonly List<Message> _queue = new List<Message>();
        long _sequence;

        Looper()
        {
        }

        public static Looper MainLooper { get; } = new Looper();

        /// <summary>Milliseconds the looper's clock has run.</summary>
        public long Now { get; private set; }

        /// <summary>Moves the clock on and runs, in order, every callback that falls due meanwhile.</summary>
        public void RunFor(long milliseconds)
        {
            long end = Now + milliseconds;
            while (true)
            {
                Message next;
                lock (_queue)
                {
                    next = _queue.Where(m => m.When <= end).OrderBy(m => m.When).ThenBy(m => m.Sequence).FirstOrDefault();
                    if (next == null)
                        break;
                    _queue.Remove(next);
                    Now = next.When;
                }
                next.Callback.Run();
            }
            Now = end;
        }

        internal void Post(Handler handler, Java.Lang.IRunnable r, long delayMillis)
        {
            lock (_queue)
                _queue.Add(new Message { Handler = handler, Callback = r, When = Now + Math.Max(0, delayMillis), Sequence = _sequence++ });
        }

        internal void Remove(Handler handler, Java.Lang.IRunnable r)
        {
            lock (_queue)
                _queue.RemoveAll(m => m.Handler == handler && m.Callback == r);
        }

        internal void Clear()
        {
            lock (_queue)
                _queue.Clear();
            Now = 0;
        }

        class Message
        {
            public Handler Handler;
            public Java.Lang.IRunnable Callback;
            public long When;
            public long Sequence;
        }
    }

    public static class SystemClock
    {
        /// <summary>Milliseconds since boot, sleep included: the main looper's clock.</summary>
        public static long ElapsedRealtime() => Looper.MainLooper.Now;
    }

    public class Handler : Java.Lang.Object
    {
        readonly Looper _looper;

        public Handler() : this(Looper.MainLooper)
        {
        }

        public Handler(Looper looper)
        {
            _looper = looper;
        }

        public bool PostDelayed(Action action, long delayMillis) => PostDelayed(new Java.Lang.Runnable(action), delayMillis);

        public bool PostDelayed(Java.Lang.IRunnable r, long delayMillis)
        {
            _looper.Post(this, r, delayMillis);
            return true;
        }

        public void RemoveCallbacks(Java.Lang.IRunnable r) => _looper.Remove(this, r);
    }
}

namespace Android.Net
{
    public abstract class Uri : Java.Lang.Object
    {
        public static Uri Parse(string uriString) => new StringUri(uriString);

        sealed class StringUri : Uri
        {
            readonly string _value;

            public StringUri(string value)
            {
                _value = value;
            }

            public override string ToString() => _value;

            public override bool Equals(object obj) => obj is StringUri other && other._value == _value;

            public override int GetHashCode() => _value.GetHashCode();
        }
    }
}

namespace Android.Provider
{
    public sealed class Settings
    {
        public const string ActionManageOverlayPermission = "android.settings.action.MANAGE_OVERLAY_PERMISSION";
        public const string ActionUsageAccessSettings = "android.settings.USAGE_ACCESS_SETTINGS";
        public const string ActionAccessibilitySettings = "android.settings.ACCESSIBILITY_SETTINGS";

        public static bool CanDrawOverlays(Context context) => AndroidSystem.CanDrawOverlays;

        public sealed class Secure
        {
            public const string EnabledAccessibilityServices = "enabled_accessibility_services";

            public static string GetString(ContentResolver resolver, string name) =>
                AndroidSystem.SecureSettings.TryGetValue(name, out var value) ? value : null;
        }
    }

    public sealed class MediaStore
    {
        public const string ActionImageCapture = "android.media.action.IMAGE_CAPTURE";

        public sealed class Images
        {
            public sealed class Media
            {
                public static Android.Net.Uri ExternalContentUri { get; } = Android.Net.Uri.Parse("content://media/external/images/media");
            }
        }
    }

    public sealed class Telephony
    {
        public sealed class Sms
        {
            public static string GetDefaultSmsPackage(Context context) => AndroidSystem.DefaultSmsPackage;
        }
    }
}

namespace Android.Telecom
{
    public class TelecomManager : Java.Lang.Object
    {
        internal TelecomManager()
        {
        }

        public string SystemDialerPackage => AndroidSystem.SystemDialerPackage;

        public string DefaultDialerPackage => AndroidSystem.DefaultDialerPackage;
    }
}

namespace Android.Text
{
    public class AfterTextChangedEventArgs : EventArgs
    {
    }

    public class TextUtils
    {
        public class SimpleStringSplitter
        {
            readonly char _delimiter;
            string[] _parts = new string[0];
            int _position;

            public SimpleStringSplitter(char delimiter)
            {
                _delimiter = delimiter;
            }

            public void SetString(string @string)
            {
                _parts = @string.Length == 0 ? new string[0] : @string.Split(_delimiter);
                _position = 0;
            }

            public bool HasNext => _position < _parts.Length;

            public string Next() => _parts[_position++];
        }
    }
}

namespace Android.Util
{
    public class DisplayMetrics : Java.Lang.Object
    {
        public float Density { get; set; } = 2f;
        public int WidthPixels { get; set; } = 720;
        public int HeightPixels { get; set; } = 1280;
    }

    public enum ComplexUnitType
    {
        Dip = 1
    }

    public class TypedValue : Java.Lang.Object
    {
        public static float ApplyDimension(ComplexUnitType unit, float value, DisplayMetrics metrics) =>
            unit == ComplexUnitType.Dip ? value * metrics.Density : value;
    }
}
