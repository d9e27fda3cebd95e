/*
 * Defines a Xamarin.Forms content page whose code-behind only builds its layout from XAML compiled
 * at build time.
 */
using Xamarin.Forms;
using DalroTia.Models;
using DalroTia.ViewModels;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Contracts;
using Xamarin.Forms.Xaml;

namespace DalroTia.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PFreeCreditPage : ContentPage
    {
       
       
        public PFreeCreditPage()
        {
            // Creates the controls declared in XAML; named elements stay null until this runs.
            InitializeComponent();

        }

    }
}
