/*
 * A Xamarin.Forms page, built from compiled XAML, that ignores the hardware back button.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DalroTia.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PBarCodePage : ContentPage
    {
        public PBarCodePage()
        {
            InitializeComponent();
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true marks the press handled, so the page stays open.
            return true;
        }
    }
}
