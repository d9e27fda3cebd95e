/*
 * A popup page with no logic of its own; its content comes from compiled XAML.
 */
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms.Xaml;

namespace DalroTia.Views.PopUpAnimation
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PinLogOutChildPopUp : PopupPage
    {
        public PinLogOutChildPopUp()
        {
            // Loads the controls declared in the XAML; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
