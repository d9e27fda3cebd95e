using Rg.Plugins.Popup.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DalroTia.Views.BottomPopup
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CRealizationChallengePopup : Rg.Plugins.Popup.Pages.PopupPage
    {
        public CRealizationChallengePopup()
        {
            // BindingContext is the calling view model (BaseViewModel.ShowPopupRealizationChallenge).
            InitializeComponent();
        }

        /// <summary>
        /// Runs when the drag handle is tapped; background taps do not close the popup.
        /// </summary>
        async void TapGestureRecognizer_Tapped(System.Object sender, System.EventArgs e)
        {
            await Navigation.PopPopupAsync();
        }
    }
}
