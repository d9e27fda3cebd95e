// Stand-in for PanCardView: the indicator dots and arrow controls placed inside a carousel.
using Xamarin.Forms;

namespace PanCardView.Controls
{
    public class IndicatorsControl : StackLayout
    {
        public Style SelectedIndicatorStyle { get; set; }

        public Style UnselectedIndicatorStyle { get; set; }
    }

    public abstract class ArrowControl : ContentView
    {
        public ImageSource ImageSource { get; set; }
    }

    public class LeftArrowControl : ArrowControl
    {
    }

    public class RightArrowControl : ArrowControl
    {
    }
}
