using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DalroTia.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PAddChallange : ContentPage
    {
        public PAddChallange()
        {
            // Builds the page from its compiled XAML. Named elements exist only after this.
            InitializeComponent();
        }
    }
}
