/*
 * Xamarin.Forms page whose content is defined in XAML, compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DalroTia.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PermissionStartPage : ContentPage
    {
        public PermissionStartPage()
        {
            // Builds the XAML content; named elements exist only after this call.
            InitializeComponent();
        }
    }
}
