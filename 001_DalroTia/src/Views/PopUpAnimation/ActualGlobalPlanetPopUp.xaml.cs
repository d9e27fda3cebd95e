/*
 * Popup page whose content is declared in XAML, compiled at build time and loaded on construction.
 */
using System.CodeDom.Compiler;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DalroTia.Views.PopUpAnimation
{
    [XamlCompilation (XamlCompilationOptions.Compile)]
    public partial class ActualGlobalPlanetPopUp : PopupPage
    {
        public ActualGlobalPlanetPopUp ()
        {
            // Builds the XAML-declared controls; named elements stay unset until this runs.
            InitializeComponent ();
        }
    }
}
