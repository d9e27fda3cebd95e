using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DalroTia
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Installation1View : ContentView
    {
        public Installation1View()
        {
            // Builds the layout declared in XAML, which is compiled at build time.
            InitializeComponent();
        }
    }
}
