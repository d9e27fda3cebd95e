/*
 * A Xamarin.Forms content view whose layout is defined in XAML, compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DalroTia.Views.ContentViewAccount
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PCreateAccountContentView : ContentView
    {
        public PCreateAccountContentView()
        {
            // Builds the XAML-defined elements; named elements stay null until this call returns.
            InitializeComponent();
        }
    }
}
