/*
 * Sets up a XAML page that acts as its own binding source and exposes a menu icon file name whose
 * changes notify bound views.
 */
using DalroTia.ViewModels;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DalroTia.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PContactUsPage : ContentPage
    {
        private string _IconMenu;
        public string IconMenu
        {
            get { return _IconMenu; }
            set
            {
                _IconMenu = value;
                // The string must match the property name exactly, or bindings to IconMenu will
                // not refresh.
                OnPropertyChanged("IconMenu");
            }
        }
        public PContactUsPage()
        {
            InitializeComponent();

            // Binding to the page itself lets its XAML read IconMenu directly.
            BindingContext = this;
            IconMenu = "hamburgerMenu.png";
        }
    }
}
