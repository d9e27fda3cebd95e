/*
 * Xamarin.Forms content page whose XAML is compiled at build time; it adds no behavior of its own.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DalroTia.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CScanQrPage : ContentPage
    {
        public CScanQrPage()
        {
            // Builds the XAML-declared controls, so it must run before any code uses them.
            InitializeComponent();
        }
    }
}
