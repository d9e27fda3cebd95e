/*
 * A Xamarin.Forms page whose content is built from its compiled XAML markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DalroTia.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PEvolutionPage : ContentPage
    {
        public PEvolutionPage()
        {
            // Creates the XAML-declared controls, so it must run before any of them are used.
            InitializeComponent();
        }
    }
}
