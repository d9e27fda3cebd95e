/*
 * Code-behind for a build-time-compiled XAML content view, adding no behaviour beyond its markup.
 */
using DalroTia.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DalroTia.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CGiftWonPage : ContentView
    {
        public CGiftWonPage()
        {
            // Builds the XAML-declared elements; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
