using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DalroTia.Views
{
    /// <summary>
    /// Shown at the first launch, before the role choice.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InstallationPage : ContentPage
    {
        public InstallationPage()
        {
            InitializeComponent();
        }
    }
}
