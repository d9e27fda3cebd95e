/*
 * Xamarin.Forms content view with no behaviour of its own; its compiled XAML markup supplies the
 * whole layout.
 */
using Xamarin.Forms;
using DalroTia.Services;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Services;
using FFImageLoading.Svg.Forms;
using DalroTia.Models;
using DalroTia.ViewModels;


namespace DalroTia.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ReportComportementView : ContentView
    {
        public ReportComportementView()
        {
            // Builds the elements declared in the XAML; any named controls stay null until this
            // call runs.
            InitializeComponent();
        }

    }
}
