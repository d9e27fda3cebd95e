/*
 * Code-behind for a Xamarin.Forms content page whose XAML is compiled at build time.
 */
namespace DalroTia.Views {
    using global::Xamarin.Forms;
    using global::Xamarin.Forms.Xaml;

    [global::Xamarin.Forms.Xaml.XamlCompilationAttribute(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class PAddGiftPage : global::Xamarin.Forms.ContentPage {

        public PAddGiftPage() {
            // Loads the controls declared in the XAML; without this call the page stays empty.
            InitializeComponent();
        }
    }
}
