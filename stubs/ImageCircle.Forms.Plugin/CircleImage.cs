// Stand-in for ImageCircle.Forms.Plugin: an image shown in a circle, with the border colour and thickness the pages set.
using Xamarin.Forms;

namespace ImageCircle.Forms.Plugin.Abstractions
{
    public class CircleImage : Image
    {
        public Color BorderColor { get; set; } = Color.White;

        public float BorderThickness { get; set; }
    }
}
