/*
 * Code-behind for a settings page that only loads its compiled XAML layout when constructed.
 */
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DalroTia.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PSettingPage : ContentPage
    {
        public PSettingPage()
        {
            InitializeComponent();
        }
    }
}
