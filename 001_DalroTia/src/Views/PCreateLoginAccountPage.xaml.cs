/*
 * Code-behind for a Xamarin.Forms page whose layout comes entirely from its XAML markup, compiled
 * at build time.
 */
using DalroTia.Views.ContentViewAccount;
using Plugin.Settings;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DalroTia.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PCreateLoginAccountPage : ContentPage
    {
        public PCreateLoginAccountPage()
        {
            // Creates the controls declared in the XAML; named elements are only usable after this
            // call.
            InitializeComponent();
        }
    }
}
