using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Android.App;
using Android.Content;
using Microsoft.AspNetCore.Builder;
using DalroTia.Droid;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Forms;
using Application = Xamarin.Forms.Application;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace DalroTia.Tests
{
    /// <summary>Boots the app the way Android does, on a data folder of its own.</summary>
    static class AppHost
    {
        /// <summary>The API stand-in, started once on a free loopback port; the app reaches it through DALROTIA_API_URL.</summary>
        public static readonly string ApiUrl;

        /// <summary>The path of each request the API stand-in received, lower case.</summary>
        public static readonly System.Collections.Concurrent.ConcurrentQueue<string> Requests = new System.Collections.Concurrent.ConcurrentQueue<string>();

        static AppHost()
        {
            var api = ApiServer.ApiHost.Create(new[] { "--urls", "http://127.0.0.1:0" });
            api.Use(async (context, next) =>
            {
                var path = context.Request.Path.Value.ToLowerInvariant();
                // Decided before the request is counted, so a test that waits for the count sees it cut.
                bool cut = CutOff?.Invoke(path) == true;
                Requests.Enqueue(path);
                if (cut)
                    context.Abort();
                else
                    await next();
            });
            api.StartAsync().Wait();
            ApiUrl = api.Urls.First();
            Environment.SetEnvironmentVariable("DALROTIA_API_URL", ApiUrl);
        }

        /// <summary>A request whose path (lower case) it accepts gets no answer, its connection cut as a lost network does.</summary>
        public static Func<string, bool> CutOff;

        /// <summary>Waits until the API stand-in has had no request for 300 ms: what the app started in the background is done.</summary>
        public static void Quiet()
        {
            int count;
            do
            {
                count = Requests.Count;
                System.Threading.Thread.Sleep(300);
            }
            while (Requests.Count != count);
        }

        /// <summary>A new settings file and database: the state of a fresh install.</summary>
        public static void FreshInstall()
        {
            // What the app of the previous test still does (a home reload that ends in a popup) ends first.
            Quiet();
            Environment.SetEnvironmentVariable("XDG_DATA_HOME",
                Path.Combine(Path.GetTempPath(), "dalrotia-tests", Guid.NewGuid().ToString("N")));
            // Past the onboarding slides of the first launch (K1), whose test sets the flag back.
            DalroTia.Utils.Settings._IsFirstLaunch = false;
            CutOff = null;
            AndroidSystem.Reset();
            Xamarin.Essentials.Connectivity.NetworkAccess = Xamarin.Essentials.NetworkAccess.Internet;
            if (Application.Current != null)
                PopupNavigation.Instance.PopAllAsync().Wait();
        }

        /// <summary>The four permissions the child side needs, as the system reports them once granted.</summary>
        public static void GrantAllPermissions()
        {
            var context = Android.App.Application.Context;
            AndroidSystem.CanDrawOverlays = true;
            AndroidSystem.AppOps["android:get_usage_stats"] = AppOpsManagerMode.Allowed;
            AndroidSystem.UsageStats.Add(new Android.App.Usage.UsageStats { PackageName = "com.galletec" });
            AndroidSystem.SecureSettings[Android.Provider.Settings.Secure.EnabledAccessibilityServices] =
                new ComponentName(context, Java.Lang.Class.FromType(typeof(AccessibilityUninstallService))).FlattenToString();
            AndroidSystem.ActiveAdmins.Add(new ComponentName(context, Java.Lang.Class.FromType(typeof(DeviceAdmin))));
        }

        public static Page Launch()
        {
            // The app it replaces is gone, as its process would be: its home no longer reloads (and pushes popups) on a message.
            if (Application.Current?.MainPage != null)
                foreach (var home in Tree(Application.Current.MainPage).Select(e => e.BindingContext).OfType<DalroTia.ViewModels.CHomeViewModel>())
                    MessagingCenter.Unsubscribe<string>(home, "CHomePage");
            new Instrumentation().CallActivityOnCreate(new MainActivity(), null);
            return Shown;
        }

        /// <summary>The page on top of the app's navigation stack.</summary>
        public static Page Shown => ((NavigationPage)Application.Current.MainPage).CurrentPage;

        public static IReadOnlyList<PopupPage> Popups => PopupNavigation.Instance.PopupStack;

        /// <summary>The text of the last toast shown.</summary>
        public static string Toast => VisualElementExtension.LastToast?.MessageOptions?.Message;

        /// <summary>An element and everything laid out under it.</summary>
        public static IEnumerable<Element> Tree(Element root) =>
            new[] { root }.Concat(((IElementController)root).LogicalChildren.SelectMany(Tree));

        /// <summary>Taps the page header's icon that shows <paramref name="image"/>, as a finger does.</summary>
        public static void TapIcon(Page page, string image)
        {
            var icon = Tree(page).OfType<Image>().First(i => i.IsVisible && (i.Source as FileImageSource)?.File == image);
            foreach (var tap in icon.GestureRecognizers.OfType<TapGestureRecognizer>())
                tap.SendTapped(icon);
        }

        /// <summary>Taps the nearest view with a tap recognizer at or above the label that reads <paramref name="text"/>.</summary>
        public static void TapText(Element root, string text) => Tap(root, x => x is Label l && l.Text == text);

        /// <summary>Taps the nearest view with a tap recognizer at or above the first element that matches.</summary>
        public static void Tap(Element root, Func<Element, bool> match)
        {
            var e = Tree(root).First(match);
            while (!(e is View v && v.GestureRecognizers.OfType<TapGestureRecognizer>().Any()))
                e = e.Parent;
            foreach (var tap in ((View)e).GestureRecognizers.OfType<TapGestureRecognizer>().ToList())
                tap.SendTapped((View)e);
        }

        /// <summary>The pull-to-refresh gesture on the first refresh view under <paramref name="root"/>.</summary>
        public static void PullToRefresh(Element root) => Tree(root).OfType<RefreshView>().First().IsRefreshing = true;

        /// <summary>Clicks the button that reads <paramref name="text"/>.</summary>
        public static void Click(Element root, string text) =>
            ((IButtonController)Tree(root).OfType<Button>().First(b => b.Text == text)).SendClicked();

        /// <summary>Runs a bound command as a tap does.</summary>
        public static void Run(System.Windows.Input.ICommand command, object parameter = null) => command.Execute(parameter);

        public static string NewEmail() => Guid.NewGuid().ToString("N") + "@exemple.fr";
    }
}
