using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DalroTia.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CMainGiftPage : ContentPage
    {
        public CMainGiftPage()
        {
            InitializeComponent();
            // The first tab is shown without a tab change, so it is told to load here.
            MessagingCenter.Send<string>("CMainGiftPage", "CGiftReceivedPage");
        }
    }
}
