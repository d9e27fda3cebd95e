// Stand-in for Mono.Android: views, widgets and the window manager the head uses; LayoutInflater builds the view tree
// from the app's own layout XML (embedded in the app assembly as .../layout/<name>.xml).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Text;

namespace Android.Views
{
    public interface IViewParent : Android.Runtime.IJavaObject
    {
    }

    public interface IWindowManager : Android.Runtime.IJavaObject
    {
        void AddView(View view, ViewGroup.LayoutParams @params);
        void RemoveView(View view);
    }

    public class View : Java.Lang.Object
    {
        public View(Context context)
        {
            Context = context;
        }

        public Context Context { get; }

        public Resources Resources => Context.Resources;

        public virtual int Id { get; set; }

        public Java.Lang.Object Tag { get; set; }

        public IViewParent Parent { get; internal set; }

        public ViewGroup.LayoutParams LayoutParameters { get; set; }

        public Drawable Background { get; private set; }

        public int PaddingLeft { get; private set; }
        public int PaddingTop { get; private set; }
        public int PaddingRight { get; private set; }
        public int PaddingBottom { get; private set; }

        /// <summary>The method a layout's android:onClick names on the view's context.</summary>
        internal string OnClickMethod { get; set; }

        public event EventHandler Click;

        public bool PerformClick()
        {
            Click?.Invoke(this, EventArgs.Empty);
            if (OnClickMethod != null)
            {
                var method = Context.GetType().GetMethods()
                    .FirstOrDefault(m => m.GetCustomAttribute<Java.Interop.ExportAttribute>()?.Name == OnClickMethod)
                    ?? Context.GetType().GetMethod(OnClickMethod, new[] { typeof(View) })
                    ?? throw new InvalidOperationException("Could not find method " + OnClickMethod + "(View) in " + Context.GetType());
                method.Invoke(Context, new object[] { this });
            }
            return Click != null || OnClickMethod != null;
        }

        public virtual View FindViewById(int id) => Id == id ? this : null;

        public T FindViewById<T>(int id) where T : View => (T)FindViewById(id);

        // Nothing reads the focus here: a focusable view takes it.
        public bool RequestFocus() => true;

        public void ClearFocus()
        {
        }

        public void SetBackground(Drawable background) => Background = background;

        public void SetPadding(int left, int top, int right, int bottom)
        {
            PaddingLeft = left;
            PaddingTop = top;
            PaddingRight = right;
            PaddingBottom = bottom;
        }
    }

    public class ViewGroup : View, IViewParent
    {
        readonly List<View> _children = new List<View>();

        public ViewGroup(Context context) : base(context)
        {
        }

        public int ChildCount => _children.Count;

        public View GetChildAt(int index) => _children[index];

        public void AddView(View child)
        {
            // Unlike Android, which throws when the child already has a parent, this stub
            // re-parents it without a check.
            _children.Add(child);
            child.Parent = this;
        }

        public override View FindViewById(int id) =>
            base.FindViewById(id) ?? _children.Select(c => c.FindViewById(id)).FirstOrDefault(v => v != null);

        public class LayoutParams : Java.Lang.Object
        {
            public const int MatchParent = -1;

            public LayoutParams(int width, int height)
            {
                Width = width;
                Height = height;
            }

            public int Width { get; set; }

            public int Height { get; set; }
        }
    }

    public enum WindowManagerTypes
    {
        Phone = 2002,
        ApplicationOverlay = 2038
    }

    [Flags]
    public enum WindowManagerFlags
    {
        Fullscreen = 0x400
    }

    public enum WindowFeatures
    {
        NoTitle = 1
    }

    public class WindowManagerLayoutParams : ViewGroup.LayoutParams
    {
        public WindowManagerLayoutParams(int w, int h, WindowManagerTypes type, WindowManagerFlags flags, Format format) : base(w, h)
        {
            Type = type;
            Flags = flags;
            Format = format;
        }

        public WindowManagerTypes Type { get; set; }

        public WindowManagerFlags Flags { get; set; }

        public Format Format { get; set; }
    }

    /// <summary>The system window manager: the views it shows are in AndroidSystem.WindowViews.</summary>
    internal sealed class WindowManager : Java.Lang.Object, IWindowManager, IViewParent
    {
        public static readonly WindowManager Instance = new WindowManager();

        public void AddView(View view, ViewGroup.LayoutParams @params)
        {
            if (view.Parent != null)
                throw new InvalidOperationException("View " + view + " has already been added to the window manager.");
            view.LayoutParameters = @params;
            view.Parent = this;
            AndroidSystem.WindowViews.Add(view);
        }

        public void RemoveView(View view)
        {
            if (view.Parent != this)
                throw new ArgumentException("View=" + view + " not attached to window manager");
            view.Parent = null;
            AndroidSystem.WindowViews.Remove(view);
        }
    }

    public class Window : Java.Lang.Object
    {
        readonly HashSet<WindowFeatures> _features = new HashSet<WindowFeatures>();

        public WindowManagerFlags Flags { get; private set; }

        public bool RequestFeature(WindowFeatures featureId) => _features.Add(featureId);

        public bool HasFeature(WindowFeatures feature) => _features.Contains(feature);

        public void SetFlags(WindowManagerFlags flags, WindowManagerFlags mask) => Flags = (Flags & ~mask) | (flags & mask);
    }

    /// <summary>Builds views from the app's layout XML, ids resolved through the app's Resource class.</summary>
    public class LayoutInflater : Java.Lang.Object
    {
        static readonly XNamespace AndroidNs = "http://schemas.android.com/apk/res/android";

        internal LayoutInflater(Context context)
        {
            Context = context;
        }

        public Context Context { get; }

        public static LayoutInflater From(Context context) => new LayoutInflater(context);

        public View Inflate(int resource, ViewGroup root)
        {
            var resources = Context.Resources;
            string name = resources.NameOf("layout", resource)
                ?? throw new Resources.NotFoundException("Resource ID #0x" + resource.ToString("x"));
            var assembly = Resources.AppAssembly;
            string resourceName = assembly.GetManifestResourceNames()
                .FirstOrDefault(n => n.EndsWith("layout." + name + ".xml", StringComparison.OrdinalIgnoreCase)
                                     || n.EndsWith("layout/" + name + ".xml", StringComparison.OrdinalIgnoreCase))
                ?? throw new FileNotFoundException("Layout " + name + ".xml is not embedded in " + assembly.GetName().Name);
            XDocument document;
            using (var stream = assembly.GetManifestResourceStream(resourceName))
                document = XDocument.Load(stream);
            var view = Create(document.Root, resources);
            root?.AddView(view);
            // Android returns the root here when a root is given; this stub always returns the
            // inflated view.
            return view;
        }

        View Create(XElement element, Resources resources)
        {
            // An unknown tag becomes a plain View or ViewGroup here, where Android's inflater
            // throws an InflateException.
            var type = typeof(View).Assembly.GetType("Android.Widget." + element.Name.LocalName)
                       ?? typeof(View).Assembly.GetType("Android.Views." + element.Name.LocalName)
                       ?? (element.HasElements ? typeof(ViewGroup) : typeof(View));
            var view = (View)Activator.CreateInstance(type, Context);

            // Only the id, tag, onClick and text attributes are read; sizes, margins, padding and
            // styles in the XML are ignored.
            string id = (string)element.Attribute(AndroidNs + "id");
            if (id != null)
            {
                string idName = id.Substring(id.IndexOf('/') + 1);
                view.Id = resources.GetIdentifier(idName, "id", null);
                if (view.Id == 0)
                    throw new Resources.NotFoundException("No id " + idName + " in the Resource class");
            }
            if (element.Attribute(AndroidNs + "tag") is XAttribute tag)
                view.Tag = new Java.Lang.String(tag.Value);
            if (element.Attribute(AndroidNs + "onClick") is XAttribute onClick)
                view.OnClickMethod = onClick.Value;
            if (view is Android.Widget.TextView textView && element.Attribute(AndroidNs + "text") is XAttribute text)
                textView.Text = text.Value;

            if (element.HasElements)
            {
                var group = view as ViewGroup ?? throw new InvalidOperationException(element.Name.LocalName + " cannot hold child views");
                foreach (var child in element.Elements())
                    group.AddView(Create(child, resources));
            }
            return view;
        }
    }
}

namespace Android.Views.Accessibility
{
    [Flags]
    public enum EventTypes
    {
        ViewFocused = 0x8,
        WindowStateChanged = 0x20
    }

    public class AccessibilityEvent : Java.Lang.Object
    {
        public EventTypes EventType { get; set; }

        public string PackageName { get; set; }

        public string ClassName { get; set; }
    }
}

namespace Android.Widget
{
    using Android.Views;

    public class TextView : View
    {
        string _text = string.Empty;
        Drawable[] _compoundDrawables = new Drawable[4];

        public TextView(Context context) : base(context)
        {
        }

        /// <summary>Setting the text notifies AfterTextChanged, as a text watcher is on a device.</summary>
        public string Text
        {
            get => _text;
            set
            {
                _text = value ?? string.Empty;
                AfterTextChanged?.Invoke(this, new AfterTextChangedEventArgs());
            }
        }

        public int CompoundDrawablePadding { get; set; }

        public event EventHandler<AfterTextChangedEventArgs> AfterTextChanged;

        public int Length() => _text.Length;

        public void SetCompoundDrawablesWithIntrinsicBounds(Drawable left, Drawable top, Drawable right, Drawable bottom) =>
            _compoundDrawables = new[] { left, top, right, bottom };

        public Drawable[] GetCompoundDrawables() => (Drawable[])_compoundDrawables.Clone();
    }

    public class Button : TextView
    {
        public Button(Context context) : base(context)
        {
        }
    }

    public class EditText : TextView
    {
        public EditText(Context context) : base(context)
        {
        }
    }

    public class ImageButton : View
    {
        public ImageButton(Context context) : base(context)
        {
        }
    }

    public enum ToastLength
    {
        Short = 0
    }

    /// <summary>Shown toasts are in AndroidSystem.Toasts.</summary>
    public class Toast : Java.Lang.Object
    {
        readonly string _text;

        Toast(string text)
        {
            _text = text;
        }

        /// <summary>
        /// The context and duration are ignored in this stub.
        /// </summary>
        public static Toast MakeText(Context context, string text, ToastLength duration) => new Toast(text);

        public void Show() => AndroidSystem.Toasts.Add(_text);
    }
}

namespace Android.Graphics
{
    public enum Format
    {
        Translucent = -3
    }

    public struct Color
    {
        readonly int _argb;

        public Color(int r, int g, int b, int a)
        {
            _argb = ((byte)a << 24) | ((byte)r << 16) | ((byte)g << 8) | (byte)b;
        }

        public static implicit operator int(Color color) => color._argb;
    }

    public sealed class Bitmap : Java.Lang.Object
    {
        internal Bitmap(int width, int height)
        {
            Width = width;
            Height = height;
        }

        public int Width { get; }

        public int Height { get; }

        public static Bitmap CreateScaledBitmap(Bitmap src, int dstWidth, int dstHeight, bool filter) => new Bitmap(dstWidth, dstHeight);
    }
}

namespace Android.Graphics.Drawables
{
    public abstract class Drawable : Java.Lang.Object
    {
    }

    public class BitmapDrawable : Drawable
    {
        /// <summary>
        /// The resources are ignored here, while Android uses them to set the drawable's target
        /// density.
        /// </summary>
        public BitmapDrawable(Resources res, Bitmap bitmap)
        {
            Bitmap = bitmap;
        }

        public Bitmap Bitmap { get; }
    }

    public enum ShapeType
    {
        Rectangle = 0
    }

    public class GradientDrawable : Drawable
    {
        public ShapeType Shape { get; private set; }
        public float CornerRadius { get; private set; }
        public int Color { get; private set; }
        public int StrokeWidth { get; private set; }
        public int StrokeColor { get; private set; }

        public void SetShape(ShapeType shape) => Shape = shape;

        public void SetCornerRadius(float radius) => CornerRadius = radius;

        public void SetColor(int argb) => Color = argb;

        public void SetStroke(int width, int color)
        {
            StrokeWidth = width;
            StrokeColor = color;
        }
    }
}

namespace Android.AccessibilityServices
{
    using Android.Views.Accessibility;

    [Flags]
    public enum AccessibilityServiceFlags
    {
        IncludeNotImportantViews = 0x2,
        ReportViewIds = 0x10
    }

    [Flags]
    public enum FeedbackFlags
    {
        AllMask = -1
    }

    public class AccessibilityServiceInfo : Java.Lang.Object
    {
        public EventTypes EventTypes { get; set; }

        public AccessibilityServiceFlags Flags { get; set; }

        public FeedbackFlags FeedbackType { get; set; }
    }

    public abstract class AccessibilityService : Service
    {
        /// <summary>The configuration last set with SetServiceInfo.</summary>
        public AccessibilityServiceInfo ServiceInfo { get; private set; }

        protected virtual void OnServiceConnected()
        {
        }

        public abstract void OnAccessibilityEvent(AccessibilityEvent e);

        public abstract void OnInterrupt();

        public void SetServiceInfo(AccessibilityServiceInfo info) => ServiceInfo = info;

        /// <summary>
        /// Android's AccessibilityService returns the system binder from OnBind; this stub gives
        /// null.
        /// </summary>
        public override Android.OS.IBinder OnBind(Intent intent) => null;

        internal void PerformServiceConnected() => OnServiceConnected();
    }
}
