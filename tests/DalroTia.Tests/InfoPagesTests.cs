using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using DalroTia.Models;
using DalroTia.Services;
using DalroTia.Utils;
using DalroTia.ViewModels;
using DalroTia.Views;
using DalroTia.Views.BottomPopup;
using Plugin.FirebasePushNotification;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Sharpnado.Presentation.Forms.CustomViews.Tabs;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xunit;
using Application = Xamarin.Forms.Application;

using static DalroTia.Tests.AppHost;

namespace DalroTia.Tests
{
    /// <summary>Onboarding, the parent menu's help and information entries, shared popups (K, N2, N4).</summary>
    public class InfoPagesTests
    {
        /// <summary>
        /// Polls up to 200 times at 50 ms, about 10 seconds in all. It then checks the condition
        /// once more, so a timeout fails the test instead of passing without notice.
        /// </summary>
        static async Task Until(Func<bool> condition)
        {
            for (int i = 0; i < 200 && !condition(); i++)
                await Task.Delay(50);
            Assert.True(condition());
        }

        /// <summary>
        /// A null handler has no subscribers and never matches. Otherwise any delegate in the
        /// invocation list whose method has this name is enough.
        /// </summary>
        static bool Runs(Delegate handler, string name) =>
            handler != null && handler.GetInvocationList().Any(d => d.Method.Name == name);

        /// <summary>Taps the element whose XAML wires <paramref name="handler"/> to its tap.</summary>
        static void Tap(Element root, string handler)
        {
            // The subscribers are read from the non-public Tapped field, because an event cannot
            // be read from outside its class.
            var tapped = typeof(TapGestureRecognizer).GetField("Tapped", BindingFlags.Instance | BindingFlags.NonPublic);
            foreach (var view in Tree(root).OfType<View>())
            {
                // Views are searched in tree order and the first match is tapped. If two views
                // wire the same handler, only the first one is tapped.
                var tap = view.GestureRecognizers.OfType<TapGestureRecognizer>().FirstOrDefault(t => Runs((Delegate)tapped.GetValue(t), handler));
                if (tap != null)
                {
                    tap.SendTapped(view);
                    return;
                }
            }
            // A renamed or unwired handler makes the test throw here rather than silently tap
            // nothing.
            throw new InvalidOperationException(handler + " is wired to nothing");
        }

        /// <summary>A parent who signed up (credentials kept as the sign-up view model keeps them), on the parent home.</summary>
        static async Task<PHomeViewModel> ParentHome()
        {
            AppHost.FreshInstall();
            // A new email on each call gives every test its own parent account.
            var parent = new Parent { FirstName = "Nadia", LastName = "Nadia", Email = Guid.NewGuid().ToString("N") + "@exemple.fr", Password = "secret1", PinCode = "0000" };
            var login = (ParentLoginResponse)(await new ParentServices().CreateUserParent(parent)).MyObject;
            Settings._codeIdParentKey = login.ParentId;
            // The response carries the credentials Base64-encoded, and Settings holds them as
            // plain UTF-8 text.
            Settings._userNameAuth = Encoding.UTF8.GetString(Convert.FromBase64String(login.AuthenticationUsername));
            Settings._passwordAuth = Encoding.UTF8.GetString(Convert.FromBase64String(login.AuthenticationPassword));
            return (PHomeViewModel)Assert.IsType<PHomePage>(AppHost.Launch()).BindingContext;
        }

        /// <summary>The home header's menu icon, then the menu entry <paramref name="handler"/>.</summary>
        static async Task MenuEntry(PHomeViewModel home, string handler)
        {
            // The home must have loaded its header before its menu icon is tapped.
            await Until(() => home.HeaderTitle != null);
            TapIcon(AppHost.Shown, "hamburgerMenu.png");
            await Until(() => Popups.LastOrDefault() is PMenuParentPopup);
            Tap(Popups.Last(), handler);
        }

        static async Task<T> Opened<T>() where T : Page
        {
            // A page counts as opened only once no popup is left over it.
            await Until(() => AppHost.Shown is T && Popups.Count == 0);
            return (T)AppHost.Shown;
        }

        [Fact]
        public async Task K1_OnboardingSlidesLeadOnceToTheRoleChoice()
        {
            AppHost.FreshInstall();
            // Forcing the first-launch flag makes Launch show the onboarding slides.
            Settings._IsFirstLaunch = true;
            var page = Assert.IsType<InstallationPage>(AppHost.Launch());
            var slides = (ViewSwitcher)page.Content;

            // The four slide buttons are tapped in this order, and each must already be visible
            // when it is tapped.
            foreach (var text in new[] { "Semble génial !", "C'est prometteur !", "C'est ce que je recherche !", "OH ! c'est fabuleux" })
            {
                var button = Tree(slides).OfType<Label>().Single(l => l.Text == text);
                // The label's grandparent is the view that is shown or hidden.
                Assert.True(((View)button.Parent.Parent).IsVisible);
                ((TapGestureRecognizer)button.GestureRecognizers.Single()).SendTapped(button);
            }

            await Opened<ParentChildChoicePage>();
            // The flag is cleared, so a second launch goes straight to the role choice and the
            // slides appear only once.
            Assert.False(Settings._IsFirstLaunch);
            Assert.IsType<ParentChildChoicePage>(AppHost.Launch());
        }

        [Fact]
        public async Task K3_HelpCenterOpensTheChatAppAndTheMailComposer()
        {
            await MenuEntry(await ParentHome(), "HelpCenter_Tapped");
            await Until(() => Popups.LastOrDefault() is PHelpCenterPage);
            var help = (PHelpCenterViewModel)Popups.Last().BindingContext;

            help.SendWpMsgCommand.Execute(null);
            var chat = AndroidSystem.StartedActivities.Last().Intent;
            Assert.Equal(Intent.ActionView, chat.Action);
            Assert.Equal("https://api.whatsapp.com/send?phone=33600000000&text=", chat.Data.ToString());

            help.SendEmailCommand.Execute(null);
            await Until(() => Email.LastMessage != null);
            Assert.Equal("contact@helpdesk.example", Email.LastMessage.To.Single());
        }

        [Fact]
        public async Task K4_FaqPageOpensTheWebFaqAndGoesBack()
        {
            await MenuEntry(await ParentHome(), "FAQ_Tapped");
            var faq = await Opened<PFaqPage>();
            Assert.Contains(Tree(faq).OfType<Label>(), l => l.Text == "Foire aux Questions");

            Tap(faq, "TapGestureRecognizer_Tapped");
            Assert.Equal("https://parental-app.example/application-controle-parental-positif-faq/", Browser.LastOpenedUri);

            TapIcon(faq, "returnArrow.png");
            await Until(() => AppHost.Shown is PHomePage);
        }

        [Fact]
        public async Task K5_RatingSnapsToAStepSetsItsLabelAndOpensTheStore()
        {
            await MenuEntry(await ParentHome(), "EvaluateMyTrip_Tapped");
            var page = await Opened<PRatePage>();
            var rate = (PRateViewModel)page.BindingContext;
            var slider = page.FindByName<Slider>("mySlider");

            slider.Value = 1.6;
            slider.DragCompletedCommand.Execute(null);
            Assert.Equal(2, rate.RateValue);
            Assert.Equal(("Médiocre", "#ffcc00", "good.png"), (rate.RateLabel, rate.RateColor, rate.RatePhoto));

            rate.GoToPlayStoreCommand.Execute(null);
            Assert.Equal("https://play.google.com/store/apps/details?id=com.galletec", Browser.LastOpenedUri);
            Assert.Equal(BrowserLaunchMode.External, Browser.LastLaunchMode);

            Assert.Contains(Tree(page).OfType<Label>(), l => l.Text == "Évaluez-nous");
            TapIcon(page, "returnArrow.png");
            await Until(() => AppHost.Shown is PHomePage);
        }

        [Fact]
        public async Task K6_ShareSendsTheAppLinkToTheShareSheet()
        {
            await MenuEntry(await ParentHome(), "SensitizeFriend_Tapped");
            // The share request is complete only once its Uri is set and the menu popup has
            // closed.
            await Until(() => Share.LastRequest?.Uri != null && Popups.Count == 0);
            Assert.Equal("GalleTec", Share.LastRequest.Title);
            Assert.Equal("https://play.google.com/store/apps/details?id=com.galletec", Share.LastRequest.Uri);
            Assert.EndsWith("GalleTec", Share.LastRequest.Text);
        }

        [Fact]
        public async Task K9_UninstallReasonOpensTheSystemUninstallPrompt()
        {
            await MenuEntry(await ParentHome(), "Uninstall_Tapped");
            await Until(() => Popups.LastOrDefault() is PUninstallPopup);

            // Checking the second reason is enough to start the prompt, with no further tap.
            Tree(Popups.Last()).OfType<RadioButton>().ElementAt(1).IsChecked = true;

            // Exactly one activity may have been started since the fresh install.
            var prompt = Assert.Single(AndroidSystem.StartedActivities).Intent;
            Assert.Equal(Intent.ActionDelete, prompt.Action);
            Assert.Equal("package:com.galletec", prompt.Data.ToString());
        }

        [Fact]
        public async Task N2_ParentHomeStoresThePushTokenOnTheServer()
        {
            await ParentHome();
            var account = ApiServer.ApiHost.Store.Accounts.Single(a => a.Id == Settings._codeIdParentKey);
            await Until(() => account.PushToken == CrossFirebasePushNotification.Current.Token);
            Assert.Contains("all", CrossFirebasePushNotification.Current.SubscribedTopics);

            // Reopened with the token's request lost on the way: the home still loads and the app goes on.
            AppHost.CutOff = path => path == "/users/subscribefirebase";
            try
            {
                // Counting beforehand lets the wait below see a new attempt made by this launch.
                int sent = Requests.Count(r => r == "/users/subscribefirebase");
                var home = (PHomeViewModel)Assert.IsType<PHomePage>(AppHost.Launch()).BindingContext;
                await Until(() => Requests.Count(r => r == "/users/subscribefirebase") > sent && home.HeaderTitle == "Bonjour Nadia");
            }
            finally
            {
                // The cutoff is reset even on failure, so it cannot reach other tests.
                AppHost.CutOff = null;
            }
        }

        [Fact]
        public async Task N4_SameTypePopupIsNotStackedAndANewPageClosesEveryPopup()
        {
            var home = await ParentHome();
            await MenuEntry(home, "GoToPremium_Tapped");
            await Until(() => Popups.LastOrDefault() is PPremiumPopup);
            Assert.Single(Popups);

            // A second tap must not add another menu popup of the same type.
            TapIcon(AppHost.Shown, "hamburgerMenu.png");
            TapIcon(AppHost.Shown, "hamburgerMenu.png");
            await Until(() => Popups.LastOrDefault() is PMenuParentPopup);
            // Only the premium popup and a single menu popup are open.
            Assert.Equal(2, Popups.Count);

            Tap(Popups.Last(), "EvaluateMyTrip_Tapped");
            await Opened<PRatePage>();
            // Opening the page closed every popup, and the stack holds only the home and the rate
            // page.
            Assert.Equal(2, Application.Current.MainPage.Navigation.NavigationStack.Count);
        }
    }
}
