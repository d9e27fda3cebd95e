// Stand-in for Xamarin.Forms (Android platform): the activity that hosts a Forms application, and the part of the
// page renderers that tells a page it is shown or hidden.
using System.Linq;
using Android.App;

namespace Xamarin.Forms.Platform.Android
{
    public class FormsAppCompatActivity : Activity
    {
        /// <summary>Makes the application current and starts it; its MainPage is what the activity shows.</summary>
        protected void LoadApplication(Application application)
        {
            Application.SetCurrentApplication(application);
            application.PropertyChanging += (sender, e) =>
            {
                if (e.PropertyName == nameof(Application.MainPage))
                    application.MainPage?.SendDisappearing();
            };
            application.PropertyChanged += (sender, e) =>
            {
                if (e.PropertyName == nameof(Application.MainPage))
                    Show(application.MainPage);
            };
            application.SendStart();
            Show(application.MainPage);
        }

        /// <summary>
        /// A page put on screen is rendered (so its alerts reach the platform) and gets Appearing, the
        /// page it covers or replaces Disappearing.
        /// </summary>
        static void Show(Page page)
        {
            if (page is NavigationPage navigation)
            {
                navigation.Pushed += (sender, e) =>
                {
                    navigation.Navigation.NavigationStack.Reverse().Skip(1).FirstOrDefault()?.SendDisappearing();
                    e.Page.IsPlatformEnabled = true;
                    e.Page.SendAppearing();
                };
                navigation.Popped += (sender, e) =>
                {
                    e.Page.SendDisappearing();
                    navigation.CurrentPage.SendAppearing();
                };
            }
            if (page == null)
                return;
            page.IsPlatformEnabled = true;
            page.SendAppearing();
        }
    }
}
