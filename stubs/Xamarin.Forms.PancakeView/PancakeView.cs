// Stand-in for Xamarin.Forms.PancakeView: a content view with per-corner radius, gradient background and border settings.
using System.Collections.ObjectModel;

namespace Xamarin.Forms.PancakeView
{
    public class PancakeView : ContentView
    {
        /// <summary>
        /// Plain properties; PancakeView's own are bindable.
        /// </summary>
        public CornerRadius CornerRadius { get; set; }

        public Point BackgroundGradientStartPoint { get; set; }

        public Point BackgroundGradientEndPoint { get; set; }

        public GradientStopCollection BackgroundGradientStops { get; set; } = new GradientStopCollection();

        public Border Border { get; set; }
    }

    public class GradientStopCollection : ObservableCollection<GradientStop>
    {
    }

    public class GradientStop
    {
        public Color Color { get; set; }

        public float Offset { get; set; }
    }

    public class Border
    {
        public Color Color { get; set; }

        public int Thickness { get; set; }
    }
}
