using DalroTia.Utils;
using Rg.Plugins.Popup.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DalroTia.Views.BottomPopup
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CLevelPopup : Rg.Plugins.Popup.Pages.PopupPage
    {
        public CLevelPopup()
        {
            InitializeComponent();
            // The level comes from the child record the home screen loaded last.
            BindingContext = StaticList.CurrentChildSession;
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
