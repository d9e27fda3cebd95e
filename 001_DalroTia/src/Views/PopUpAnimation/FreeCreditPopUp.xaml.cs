/*
 * Code-behind for a popup page built on Rg.Plugins.Popup's PopupPage, with layout defined in
 * compiled XAML.
 */
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DalroTia.Views.PopUpAnimation
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FreeCreditPopUp : PopupPage
    {
        public FreeCreditPopUp()
        {
            // Builds the XAML-declared content; named elements stay null until this call runs.
            InitializeComponent();
        }
    }
}
