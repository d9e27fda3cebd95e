/*
 * A popup page, displayed through the Rg.Plugins.Popup library, whose layout comes from its
 * compiled XAML.
 */
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DalroTia.Views.PopUpAnimation
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PlanetQuestionPopUp : PopupPage
    {
        public PlanetQuestionPopUp()
        {
            // Builds the XAML-declared controls; any named elements stay unset until this call
            // runs.
            InitializeComponent();
        }
    }
}
