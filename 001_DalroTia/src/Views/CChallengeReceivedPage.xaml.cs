/*
 * Code-behind for a compiled-XAML content view; its constructor only loads the markup layout.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DalroTia.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CChallengeReceivedPage : ContentView
    {
        public CChallengeReceivedPage()
        {
            // Elements named in the XAML exist only after this call.
            InitializeComponent();
        }
    }
}
