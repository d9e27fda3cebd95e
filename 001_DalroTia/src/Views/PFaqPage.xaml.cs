/*
 * Code-behind for a FAQ page that serves as its own binding source: header properties raise change
 * notifications so the XAML header can bind to them, LeftMenuCommand pops the page off the
 * navigation stack, and a tap handler opens an external FAQ page in the browser. The constructor
 * sets the title and shows only the left return icon.
 */
using System.Windows.Input;
using DalroTia.Services;
using DalroTia.Views;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.Xaml;

namespace DalroTia.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PFaqPage : ContentPage
    {

        /// <summary>
        /// Expression-bodied, so each read of the property builds a new Command that wraps
        /// ReturnAsync.
        /// </summary>
        public ICommand LeftMenuCommand => new Command(ReturnAsync);

        /// <summary>
        /// Pops from the application's main page navigation rather than this page's own, so it
        /// removes whatever page is on top of that stack.
        /// </summary>
        private async void ReturnAsync(object obj)
        {
            await Application.Current.MainPage.Navigation.PopAsync();
        }

        private bool _IsVisibleIconMenuLeft;
        private bool _IsVisibleIconMenuCenter;
        private bool _IsVisibleIconMenuRight;
        private string _IconMenuLeft;
        private string _HeaderTitle;

        /// <summary>
        /// Each setter stores the value and raises OnPropertyChanged with the property name so
        /// bound views refresh; there is no equality check, so assigning the same value still
        /// notifies.
        /// </summary>
        public bool IsVisibleIconMenuLeft
        {
            set
            {
                _IsVisibleIconMenuLeft = value;
                OnPropertyChanged("IsVisibleIconMenuLeft");
            }
            get
            {
                return _IsVisibleIconMenuLeft;
            }
        }

        public bool IsVisibleIconMenuCenter
        {
            set
            {
                _IsVisibleIconMenuCenter = value;
                OnPropertyChanged("IsVisibleIconMenuCenter");
            }
            get
            {
                return _IsVisibleIconMenuCenter;
            }
        }

        public bool IsVisibleIconMenuRight
        {
            set
            {
                _IsVisibleIconMenuRight = value;
                OnPropertyChanged("IsVisibleIconMenuRight");
            }
            get
            {
                return _IsVisibleIconMenuRight;
            }
        }

        public string IconMenuLeft
        {
            set
            {
                _IconMenuLeft = value;
                OnPropertyChanged("IconMenuLeft");
            }
            get
            {
                return _IconMenuLeft;
            }
        }

        public string HeaderTitle
        {
            set
            {
                _HeaderTitle = value;
                OnPropertyChanged("HeaderTitle");
            }
            get
            {
                return _HeaderTitle;
            }
        }
        public PFaqPage()
        {
            InitializeComponent ();
            // Bindings in the XAML resolve against this page's own properties.
            BindingContext = this;

            HeaderTitle = "Foire aux Questions";

            // Only the left icon is made visible; the center and right flags keep their default of
            // false.
            IsVisibleIconMenuLeft = true;
            IconMenuLeft = "returnArrow.png";
        }

        /// <summary>
        /// Hooked up from the XAML; opens a fixed address in the system browser.
        /// </summary>
        private async void TapGestureRecognizer_Tapped(object sender, System.EventArgs e)
        {
            await Browser.OpenAsync("https://parental-app.example/application-controle-parental-positif-faq/");
        }
    }
}
