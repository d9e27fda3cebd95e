/*
 * Code-behind for a Xamarin.Forms page whose layout is defined in XAML compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DalroTia.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PProgramConfigPage : ContentPage
    {
        public PProgramConfigPage()
        {
            // Creates the XAML-defined controls, so it must run before they are used.
            InitializeComponent();
        }
    }
}
