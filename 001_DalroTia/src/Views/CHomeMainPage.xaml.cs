using DalroTia.Utils;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DalroTia.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CHomeMainPage : ContentPage
    {
        public CHomeMainPage()
        {
            // The tabs bind CHomeMainViewModel from the ChildModelLocator resource.
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // The child home is shown, so app blocking applies from now on.
            Settings._IsChildSession = true;
            DependencyService.Get<Interfaces.IBlockApplications>().ActionServiceStart();
            // The only trigger of the home load (CHomeViewModel.GetInfo).
            MessagingCenter.Send<string>("CHomeMainPage", "CHomePage");
        }
    }
}
