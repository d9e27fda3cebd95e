// Stand-in for Rg.Plugins.Popup: the page type shown above the navigation stack through PopupNavigation.
using Rg.Plugins.Popup.Animations.Base;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Pages
{
    public class PopupPage : ContentPage
    {
        // Kept for the XAML that sets it; nothing is drawn or animated here.
        public BaseAnimation Animation { get; set; }

        public bool CloseWhenBackgroundIsClicked { get; set; } = true;
    }
}
