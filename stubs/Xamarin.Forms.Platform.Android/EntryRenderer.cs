// Stand-in for Xamarin.Forms (Android platform): the entry renderer the head extends, and the resource, color and
// context helpers it calls.
using System;
using System.ComponentModel;
using System.IO;
using Android.Content;
using Android.Content.Res;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Widget;

namespace Xamarin.Forms.Platform.Android
{
    public class ElementChangedEventArgs<TElement> : EventArgs where TElement : Element
    {
        public ElementChangedEventArgs(TElement oldElement, TElement newElement)
        {
            OldElement = oldElement;
            NewElement = newElement;
        }

        public TElement OldElement { get; }

        public TElement NewElement { get; }
    }

    public class FormsEditText : EditText
    {
        public FormsEditText(Context context) : base(context)
        {
        }
    }

    /// <summary>
    /// Shows an Entry as a native edit text; the platform finds it through the registrar (ExportRenderer) and attaches
    /// the element with SetElement.
    /// </summary>
    public class EntryRenderer : ViewGroup, IRegisterable
    {
        public EntryRenderer(Context context) : base(context)
        {
        }

        public Entry Element { get; private set; }

        public FormsEditText Control { get; private set; }

        public void SetElement(VisualElement element)
        {
            var oldElement = Element;
            if (oldElement != null)
                oldElement.PropertyChanged -= OnElementPropertyChanged;
            Element = (Entry)element;
            if (Element != null)
                Element.PropertyChanged += OnElementPropertyChanged;
            OnElementChanged(new ElementChangedEventArgs<Entry>(oldElement, Element));
        }

        protected virtual void OnElementChanged(ElementChangedEventArgs<Entry> e)
        {
            if (e.NewElement == null)
                return;
            if (Control == null)
            {
                Control = new FormsEditText(Context);
                AddView(Control);
            }
            Control.Text = e.NewElement.Text;
        }

        protected virtual void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == Entry.TextProperty.PropertyName && Control.Text != Element.Text)
                Control.Text = Element.Text;
        }
    }

    public static class ResourceManager
    {
        /// <summary>The drawable resource named like the image file (extension dropped, lower case), null if none.</summary>
        public static Drawable GetDrawable(Resources resource, string name)
        {
            int id = resource.GetIdentifier(Path.GetFileNameWithoutExtension(name).ToLowerInvariant(), "drawable", null);
            return id == 0 ? null : resource.GetDrawable(id);
        }
    }

    public static class ColorExtensions
    {
        /// <summary>The same color as Android ARGB; Color.Default becomes transparent.</summary>
        public static global::Android.Graphics.Color ToAndroid(this Color self) => self.IsDefault
            ? new global::Android.Graphics.Color(0, 0, 0, 0)
            : new global::Android.Graphics.Color((int)(self.R * 255), (int)(self.G * 255), (int)(self.B * 255), (int)(self.A * 255));
    }

    public static class ContextExtensions
    {
        public static float ToPixels(this Context self, double dp) => (float)(dp * self.Resources.DisplayMetrics.Density);
    }
}
