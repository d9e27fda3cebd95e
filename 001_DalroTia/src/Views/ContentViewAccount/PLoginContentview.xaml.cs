/*
 * Code-behind for a Xamarin.Forms content view whose layout is defined in compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DalroTia.Views.ContentViewAccount
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PLoginContentview : ContentView
    {
        public PLoginContentview()
        {
            // Builds the XAML-declared elements; named elements are null before this call.
            InitializeComponent();
        }
    }
}
