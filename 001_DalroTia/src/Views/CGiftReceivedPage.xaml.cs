/*
 * Code-behind for a content view whose layout comes from XAML compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DalroTia.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CGiftReceivedPage : ContentView
    {
        public CGiftReceivedPage()
        {
            // Builds the controls declared in XAML.
            InitializeComponent();
        }
    }
}
