/*
 * Xamarin.Forms page code-behind whose content comes wholly from its compiled XAML markup.
 */
using DalroTia.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DalroTia.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CBadgetPage : ContentPage
    {
        public CBadgetPage()
        {
            // Creates the XAML-declared controls; they exist only after this call.
            InitializeComponent();
        }
    }
}
