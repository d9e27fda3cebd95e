/*
 * Code-behind for a Xamarin.Forms page whose layout comes from XAML compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DalroTia.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CCollectChallengePage : ContentPage
    {
        public CCollectChallengePage()
        {
            // Builds the XAML-defined controls, so it must run before any are used.
            InitializeComponent();
        }
    }
}
