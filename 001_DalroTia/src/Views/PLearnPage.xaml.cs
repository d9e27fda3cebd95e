/*
 * Content page that only loads its XAML-defined layout, with no other code-behind logic.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace DalroTia.Views

{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PLearnPage : ContentPage
    {
        public PLearnPage()
        {
            InitializeComponent();
        }
    }
}
