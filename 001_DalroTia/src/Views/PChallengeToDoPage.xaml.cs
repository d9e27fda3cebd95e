/*
 * Code-behind for a reusable content view whose layout comes from compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DalroTia.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PChallengeToDoPage : ContentView
    {
        public PChallengeToDoPage()
        {
            // Creates the controls declared in the XAML; without it the view stays empty.
            InitializeComponent();
        }
    }
}
