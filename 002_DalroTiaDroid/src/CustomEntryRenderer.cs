/*
 * Renders CustomEntry as a native EditText. When an element is attached it sets rounded corners,
 * 12 dp side padding, an ID chosen by input type, an optional icon on the left or right, and
 * finally a filled, stroked background. Later property changes only reapply the icon, using the
 * element cached at attach time.
 */
using System;
using System.ComponentModel;
using Android.Content;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Color = Android.Graphics.Color;
using Bitmap = Android.Graphics.Bitmap;
using BitmapDrawable = Android.Graphics.Drawables.BitmapDrawable;
using GradientDrawable = Android.Graphics.Drawables.GradientDrawable;

[assembly: ExportRenderer(typeof(DalroTia.CustomEntry), typeof(DalroTia.Droid.CustomEntryRenderer))]

namespace DalroTia.Droid
{
    public class CustomEntryRenderer : EntryRenderer
    {
        /// <summary>
        /// This field is cached when an element is attached, so OnElementPropertyChanged can read
        /// it without casting.
        /// </summary>
        CustomEntry element;

        public CustomEntryRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Entry> e)
        {
            base.OnElementChanged(e);

            //corner radius
            if (e.NewElement != null)
            {
                var entry = (CustomEntry)Element;
                if (entry.IsCurvedCornersEnabled)
                {
                    var gradientDrawable = new Android.Graphics.Drawables.GradientDrawable();
                    gradientDrawable.SetShape(Android.Graphics.Drawables.ShapeType.Rectangle);
                    // The corner radius is converted from dp to pixels. For example, 10 dp at
                    // density 2.0 becomes 20 px.
                    gradientDrawable.SetCornerRadius(DpToPixels(this.Context, Convert.ToSingle(entry.CornerRadius)));
                    Control.SetBackground(gradientDrawable);
                }

                // Only left and right padding change, each to 12 dp. Top and bottom keep their
                // current values.
                Control.SetPadding((int)DpToPixels(this.Context, 12), Control.PaddingTop, (int)DpToPixels(this.Context, 12), Control.PaddingBottom);
            }


            // The rest runs whenever an element is attached, first or in place of another, not when
            // the element is detached.
            if (e.NewElement == null)
                return;


            element = (CustomEntry)Element;

            if (!string.IsNullOrEmpty(element.InputType))
            {
                // The cases match exactly, including case. Any other value leaves the control's ID
                // unchanged.
                switch (element.InputType)
                {
                    case "Email":
                        Control.Id = Resource.Id.email_field;
                        break;
                    case "Password":
                        Control.Id = Resource.Id.password_field;
                        break;
                }
            }

            var control = Control;
            if (!string.IsNullOrEmpty(element.Image))
            {
                switch (element.ImageAlignment)
                {
                    case ImageAlignment.Left:
                        control.SetCompoundDrawablesWithIntrinsicBounds(GetDrawable(element.Image), null, null, null);
                        break;
                    case ImageAlignment.Right:
                        control.SetCompoundDrawablesWithIntrinsicBounds(null, null, GetDrawable(element.Image), null);
                        break;
                }
            }

            // This padding is 25 raw pixels, not dp, so the gap shrinks visually on denser
            // screens.
            control.CompoundDrawablePadding = 25;
            // This background replaces the one from the corner-radius block, so an attached
            // element always ends with this drawable. Its stroke is 1 px wide.
            GradientDrawable gd = new GradientDrawable();
            gd.SetColor(element.PlaceholderBackgroundColor.ToAndroid());
            gd.SetCornerRadius(Context.ToPixels(element.CornerRadius));
            gd.SetStroke(1, element.LineColor.ToAndroid());
            Control.SetBackground(gd);
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            var control = Control;
            // The icon is rebuilt on every property change, not only changes to Image, and each
            // rebuild makes a new scaled bitmap.
            if (!string.IsNullOrEmpty(element.Image))
            {
                switch (element.ImageAlignment)
                {
                    case ImageAlignment.Left:
                        control.SetCompoundDrawablesWithIntrinsicBounds(GetDrawable(element.Image), null, null, null);
                        break;
                    case ImageAlignment.Right:
                        control.SetCompoundDrawablesWithIntrinsicBounds(null, null, GetDrawable(element.Image), null);
                        break;
                }
            }
        }
        /// <summary>
        /// ApplyDimension in Dip units multiplies by the display density. For example, 12 dp at
        /// density 3.0 gives 36 px.
        /// </summary>
        public static float DpToPixels(Context context, float valueInDp)
        {
            var metrics = context.Resources.DisplayMetrics;
            return Android.Util.TypedValue.ApplyDimension(Android.Util.ComplexUnitType.Dip, valueInDp, metrics);
        }
        #pragma warning disable CS0419 
        BitmapDrawable GetDrawable(string imageEntryImage)
        {
            int imageEntryResID = Resources.GetIdentifier(imageEntryImage, "drawable", Context.PackageName);
            Android.Graphics.Drawables.Drawable imageEntryDrawable = Xamarin.Forms.Platform.Android.ResourceManager.GetDrawable(Resources, imageEntryImage);
            // The resource must be a bitmap drawable. Any other drawable type fails this cast.
            Android.Graphics.Bitmap imageEntryImageBitmap = ((BitmapDrawable)imageEntryDrawable).Bitmap;
            // The bitmap is scaled to twice the requested size in pixels, so 20 × 20 becomes 40 ×
            // 40, with filtering for smoother edges.
            return new BitmapDrawable(Resources, Bitmap.CreateScaledBitmap(imageEntryImageBitmap, element.ImageWidth * 2, element.ImageHeight * 2, true));
        }
        #pragma warning restore CS0419
    }
}
