using Xamarin.Forms.Xaml;

namespace DalroTia.Views
{
    /// <summary>
    /// Covers the screen while a page is pushed; whoever pushed it closes it.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoadingPagePopup : Rg.Plugins.Popup.Pages.PopupPage
    {
        public LoadingPagePopup()
        {
            InitializeComponent();
        }
    }
}
