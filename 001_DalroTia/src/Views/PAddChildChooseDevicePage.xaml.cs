/*
 * Xamarin.Forms page built entirely from its compiled XAML, with no code-behind logic.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DalroTia.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PAddChildChooseDevicePage : ContentPage
    {
        public PAddChildChooseDevicePage()
        {
            // Loads the XAML-defined layout, so named elements exist only after this call.
            InitializeComponent();
        }
    }
}
