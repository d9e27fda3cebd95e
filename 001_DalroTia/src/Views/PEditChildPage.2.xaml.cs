using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DalroTia.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PEditChildPage : ContentPage
    {
        /// <summary>
        /// Binding context comes from the XAML ParentModelLocator resource, not set here.
        /// </summary>
        public PEditChildPage()
        {
            // Must run before any named XAML element is accessed.
            InitializeComponent();
        }
    }
}
