using DalroTia.Interfaces;
using DalroTia.Utils;
using DalroTia.ViewModels;
using DalroTia.Views;
using Rg.Plugins.Popup.Pages;
using System.Threading.Tasks;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.CommunityToolkit.UI.Views.Options;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

[assembly: XamlCompilation(XamlCompilationOptions.Compile)]
[assembly: ExportFont("Roboto-Regular.ttf", Alias = "RobotoR")]
[assembly: ExportFont("Roboto-Medium.ttf", Alias = "RobotoM")]
[assembly: ExportFont("Roboto-Light.ttf", Alias = "RobotoL")]
[assembly: ExportFont("Roboto-Bold.ttf", Alias = "RobotoB")]

namespace DalroTia
{
    public partial class App : Application
    {
        /// <summary>
        /// The static helpers below navigate the way every view model does, through the shared
        /// BaseViewModel helpers.
        /// </summary>
        static readonly BaseViewModel navigator = new BaseViewModel();

        public App()
        {
            InitializeComponent();
            // Each time the parent home shows (at start, after login or sign-up), the server gets
            // this device's push token for the parent.
            PageAppearing += (sender, page) =>
            {
                if (page is PHomePage)
                    (page.BindingContext as PHomeViewModel)?.SubscribeFirebase();
            };
            MainPage = new NavigationPage(StartPage());
        }

        /// <summary>
        /// A device linked to a child stays on the child side, a logged parent gets the parent
        /// home, a first launch shows the onboarding slides, anyone else chooses a role.
        /// </summary>
        static Page StartPage()
        {
            if (Settings._childIdKey != 0)
            {
                if (DependencyService.Get<IBlockApplications>().CheckAllPermessions())
                    return new CHomeMainPage();
                return new PermissionStartPage();
            }
            if (Settings._codeIdParentKey != 0)
                return new PHomePage();
            if (Settings._IsFirstLaunch)
                return new InstallationPage();
            return new ParentChildChoicePage();
        }

        public static Task NavigateToPageWithLoading(Page page) => navigator.NavigateToPageWithLoading(page);

        public static Task NavigateToPopupPage(PopupPage page) => navigator.NavigateToPopupPage(page);

        /// <summary>
        /// Replaces the whole stack with a new root, behind the loading popup, then closes every
        /// popup. The root stays inside a NavigationPage, since every root page pushes pages later.
        /// </summary>
        public static async Task NavigateToRootWithLoading(Page page, bool animated = false)
        {
            await navigator.NavigateToPopupPage(new LoadingPagePopup());
            Current.MainPage = new NavigationPage(page);
            await navigator.ClosePopUpAsync();
        }

        /// <summary>
        /// Fire and forget; callers may be on a worker thread, so the toast is shown on the UI thread.
        /// </summary>
        public static void ShowCustomToast(string message, Color textColor, Color backgroundColor)
        {
            Device.BeginInvokeOnMainThread(async () =>
                await Current.MainPage.DisplayToastAsync(new ToastOptions
                {
                    MessageOptions = new MessageOptions { Message = message, Foreground = textColor },
                    BackgroundColor = backgroundColor
                }));
        }
    }
}
