using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DalroTia.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MainReportPage : ContentPage
    {
        public MainReportPage()
        {
            // The education, behaviour and credit views each take their own view model from the
            // parent locator; the page's view model shows one of them and picks the period.
            InitializeComponent();
        }
    }
}
