/*
 * Xamarin.Forms page that uses itself as its binding context and exposes a menu icon file name
 * that notifies bindings when set.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DalroTia.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PCommunityPage : ContentPage
    {
        string _IconMenu;
        public string IconMenu
        {
            get { return _IconMenu; }
            set
            {
                _IconMenu = value;
                OnPropertyChanged("IconMenu");
            }
        }
        public PCommunityPage()
        {
            InitializeComponent();
            // Setting the binding context first means the later IconMenu assignment reaches the
            // XAML bindings through its change notification.
            BindingContext = this;
            IconMenu = "BurgerMenu.png";
        }
    }
}
