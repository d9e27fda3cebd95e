using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DalroTia.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PTimeConfigPage : ContentPage
    {
        public PTimeConfigPage()
        {
            // The three time tabs have no view model of their own: they inherit this page's, so
            // the save sends the slots they edited.
            InitializeComponent();
        }
    }
}
