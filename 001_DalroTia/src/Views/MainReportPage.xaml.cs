using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DalroTia.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MainReportPage : ContentPage
    {
        public MainReportPage()
        {
            InitializeComponent();
            // The first tab is shown without a tab change, so it is asked to load here.
            MessagingCenter.Send("From MainReport", "ReportEducationView");
        }
    }
}
