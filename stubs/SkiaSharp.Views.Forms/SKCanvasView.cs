// Stand-in for SkiaSharp.Views.Forms: the canvas view the chart view is built on.
using Xamarin.Forms;

namespace SkiaSharp.Views.Forms
{
    public class SKCanvasView : View
    {
    }
}
