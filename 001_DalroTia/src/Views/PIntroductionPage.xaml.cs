/*
 * Content page that is its own binding source and exposes an IconMenu image file name for bindings
 * to read.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace DalroTia.Views

{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PIntroductionPage : ContentPage
    {
        string _IconMenu;
        public string IconMenu
        {
            set
            {
                _IconMenu = value;
                // Raises change notification, so the value set in the constructor after
                // BindingContext is assigned still reaches bound views.
                OnPropertyChanged("IconMenu");
            }
            get
            {
                return _IconMenu;
            }
        }
        public PIntroductionPage()
        {
            InitializeComponent();
            BindingContext = this;
            IconMenu = "hamburgerMenu.png";
        }
    }
}
