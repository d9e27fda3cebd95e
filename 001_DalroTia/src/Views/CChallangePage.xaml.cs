/*
 * Page that announces appearing and hardware back presses via MessagingCenter, keeping default
 * back navigation.
 */
using DalroTia.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DalroTia.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class CChallangePage : ContentPage
	{
		public CChallangePage()
		{
			InitializeComponent ();
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Only subscribers registered for sender type string and message CChallange receive
            // this.
            MessagingCenter.Send<string>("CChallangePage", "CChallange");
        }
        protected override bool OnBackButtonPressed()
        {
            // Sent before base handling, whatever that returns.
            MessagingCenter.Send<string>("CHomePage", "CHomePage");
            return base.OnBackButtonPressed();
        }
    }
}
