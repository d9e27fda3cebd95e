/*
 * A Xamarin.Forms content view whose layout comes from XAML compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DalroTia.Views.ContentViewsReport
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PEducationAllTimeView : ContentView
    {
        public PEducationAllTimeView()
        {
            // Builds the XAML-declared children; without this call the view renders empty.
            InitializeComponent();
        }
    }
}
