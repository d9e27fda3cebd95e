/*
 * Page code-behind that builds its compiled XAML layout, then broadcasts a MessagingCenter message
 * each time it is constructed.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DalroTia.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PEditChallengePage : ContentPage
    {
        public PEditChallengePage()
        {
	        InitializeComponent();
			// Only subscribers registered for sender type string and this message name receive it;
			// the first argument is the sender.
			MessagingCenter.Send<string>("FromPEditChallenge", "PEditChallengeViewModel");
        }
    }
}
