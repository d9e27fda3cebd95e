/*
 * Code-behind for a Xamarin.Forms page whose layout comes from compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DalroTia.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PTermsConditionsPage : ContentPage
    {
        public PTermsConditionsPage()
        {
            // Builds the XAML-defined controls, so it must run before they are used.
            InitializeComponent();
        }
    }
}
