using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views.Accessibility;
using Android.Widget;
using CommonServiceLocator;
using DalroTia.Droid;
using DalroTia.Droid.BroadcastReceivers;
using DalroTia.Interfaces;
using DalroTia.Models;
using DalroTia.Services;
using DalroTia.Utils;
using DalroTia.Views;
using DalroTia.Views.BottomPopup;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;
using Xunit;
using AView = Android.Views.View;
using Application = Xamarin.Forms.Application;
using Button = Xamarin.Forms.Button;
using DeviceInfo = Xamarin.Essentials.DeviceInfo;
using Settings = DalroTia.Utils.Settings;

using static DalroTia.Tests.AppHost;

namespace DalroTia.Tests
{
    public class AndroidHeadTests
    {
        internal const string Game = "com.game";
        internal const string GameActivity = "com.game.MainActivity";
        const string Installer = "com.google.android.packageinstaller";

        #region Helpers

        /// <summary>
        /// Polls up to 200 times 50 ms, about 10 s, then asserts once more so a condition still
        /// false fails the test.
        /// </summary>
        static void WaitFor(Func<bool> condition)
        {
            for (int i = 0; i < 200 && !condition(); i++)
                Thread.Sleep(50);
            Assert.True(condition());
        }

        /// <summary>An installed activity and the one intent filter it declares.</summary>
        static void Install(string package, string activity, string action, params string[] categories)
        {
            var filter = new IntentFilter(action);
            foreach (var category in categories)
                filter.AddCategory(category);
            // Intents resolve only against this list, so an app not installed here cannot be
            // launched or matched.
            AndroidSystem.Activities.Add(new ResolveInfo { ActivityInfo = new ActivityInfo { PackageName = package, Name = activity }, Filter = filter });
        }

        /// <summary>
        /// A phone with a game, the store, settings, dialer, SMS, camera and gallery apps and this app; the system then
        /// binds the accessibility service the user enabled.
        /// </summary>
        internal static AccessibilityUninstallService ConnectService()
        {
            foreach (var package in new[] { Game, "com.android.vending", "com.android.settings", "com.android.dialer",
                                            "com.android.messaging", "com.android.camera", "com.android.gallery", "com.galletec" })
                Install(package, package + ".MainActivity", Intent.ActionMain, Intent.CategoryLauncher);
            // Camera and gallery also get their capture and pick filters, besides the launcher
            // entry every package gets.
            Install("com.android.camera", "com.android.camera.Capture", Android.Provider.MediaStore.ActionImageCapture);
            Install("com.android.gallery", "com.android.gallery.Pick", Intent.ActionPick);
            AndroidSystem.SystemDialerPackage = "com.android.dialer";
            AndroidSystem.DefaultSmsPackage = "com.android.messaging";
            var service = new AccessibilityUninstallService();
            // Stands for the system binding the service; no event reaches it before this call.
            new Instrumentation().CallServiceOnConnected(service);
            return service;
        }

        /// <summary>A linked child with all permissions on the child home, 100 coins in the local database.</summary>
        static async Task<AccessibilityUninstallService> ChildSession()
        {
            // Order matters: the settings and permissions below must be in place before Launch, or
            // the launch picks another start page (see L7).
            AppHost.FreshInstall();
            // Offline, so the child home keeps the local child 3 made below instead of syncing it with the server.
            Xamarin.Essentials.Connectivity.NetworkAccess = Xamarin.Essentials.NetworkAccess.None;
            Settings._childIdKey = 3;
            Settings._PinCodeParent = "1234";
            AppHost.GrantAllPermissions();
            var service = ConnectService();
            Assert.IsType<CHomeMainPage>(AppHost.Launch());
            var sqlite = ServiceLocator.Current.GetInstance<ISQLiteServices>();
            // Emptied after Launch, so child 3 with 100 coins is the only child row whatever the
            // launch stored.
            await sqlite.DeleteDataBase();
            await sqlite.InsertOrUpdateChild(new ChildHome { Id = 3, FullName = "Léa", Balance = 100 });
            return service;
        }

        /// <summary>Fun time of 20 minutes that ended a minute ago, in the mode with coefficient 1 and 2 coins a minute.</summary>
        static void FunTimeOver()
        {
            // Start is 21 minutes ago and end 1 minute ago. With coefficient 1 and 2 coins a
            // minute, the 20 minutes cost 40 coins (L2: 100 becomes 60).
            var end = DateTime.Now.AddMinutes(-1);
            Settings._DateStartUseApps = end.AddMinutes(-20).ToString();
            Settings._DateEndUseApps = end.ToString();
            Settings._ModeApp = "Revision";
            Settings._CoffRevisionMode = 1;
            Settings._Step = 30;
            Settings._C1 = 2;
        }

        /// <summary>
        /// A WindowStateChanged event, as the system sends when an activity comes to the front.
        /// </summary>
        internal static void Event(AccessibilityUninstallService service, string package, string className) =>
            service.OnAccessibilityEvent(new AccessibilityEvent { EventType = EventTypes.WindowStateChanged, PackageName = package, ClassName = className });

        /// <summary>
        /// Null when no window holds the id; throws if two do, so a doubled cover fails the test.
        /// </summary>
        static AView Shown(int idInside) => AndroidSystem.WindowViews.SingleOrDefault(v => v.FindViewById(idInside) != null);

        static ComponentName Admin => new ComponentName(Android.App.Application.Context, Java.Lang.Class.FromType(typeof(DeviceAdmin)));

        static void EnableAccessibilityService() => AndroidSystem.SecureSettings[Android.Provider.Settings.Secure.EnabledAccessibilityServices] =
            new ComponentName(Android.App.Application.Context, Java.Lang.Class.FromType(typeof(AccessibilityUninstallService))).FlattenToString();

        static void AllowUsageAccess()
        {
            AndroidSystem.AppOps["android:get_usage_stats"] = AppOpsManagerMode.Allowed;
            AndroidSystem.UsageStats.Add(new Android.App.Usage.UsageStats { PackageName = "com.galletec" });
        }

        static Intent LastStarted => AndroidSystem.StartedActivities.Last().Intent;

        static bool IsHome(Intent intent) => intent.Action == Intent.ActionMain && intent.Categories.Contains(Intent.CategoryHome);

        static bool Opens<T>(Intent intent, ActivityFlags flags) =>
            intent.Component.Equals(new ComponentName(Android.App.Application.Context, Java.Lang.Class.FromType(typeof(T)))) && intent.Flags == flags;

        /// <summary>Types one digit in each box, as the user does.</summary>
        static void TypePin(Func<int, AView> find, int[] ids, string pin)
        {
            for (int i = 0; i < ids.Length; i++)
                ((EditText)find(ids[i])).Text = i < pin.Length ? pin[i].ToString() : string.Empty;
        }

        static readonly int[] UninstallBoxes = { Resource.Id.edittext1, Resource.Id.edittext2, Resource.Id.edittext3, Resource.Id.edittext4 };
        static readonly int[] SettingsBoxes = { Resource.Id.codeDigit_1, Resource.Id.codeDigit_2, Resource.Id.codeDigit_3, Resource.Id.codeDigit_4 };

        static T Create<T>() where T : Activity, new()
        {
            var activity = new T();
            // OnCreate gets a null saved state, as for a first start.
            new Instrumentation().CallActivityOnCreate(activity, null);
            return activity;
        }

        /// <summary>
        /// Clicks the first button in the tree that matches, all buttons when no predicate is
        /// given; SendClicked raises Clicked and the Command like a user tap.
        /// </summary>
        static void Tap(Element root, Func<Button, bool> which = null) =>
            ((IButtonController)Tree(root).OfType<Button>().First(which ?? (b => true))).SendClicked();

        /// <summary>A linked child without permissions goes through the permission start page into the steps.</summary>
        static PermissionsPage OpenPermissionSteps()
        {
            var start = (PermissionStartPage)AppHost.Launch();
            var viewModel = (ViewModels.PermissionStartViewModel)start.BindingContext;
            // The command runs only once the button is enabled, as it would for the user.
            WaitFor(() => viewModel.IsEnabledBtn);
            viewModel.StartConfigCommand.Execute(null);
            WaitFor(() => AppHost.Shown is PermissionsPage);
            return (PermissionsPage)AppHost.Shown;
        }

        static View Step(PermissionsPage page) => page.FindByName<ContentView>("StepView").Content;

        /// <summary>What the user does in the system screen a step opens.</summary>
        static void Grant(View step)
        {
            switch (step)
            {
                case OverlayPermissionPage _: AndroidSystem.CanDrawOverlays = true; break;
                case UsageDataPermissionPage _: AllowUsageAccess(); break;
                case AccessibilityPermissionPage _: EnableAccessibilityService(); break;
                case DeviceAdminPermissionPage _:
                    AndroidSystem.ActiveAdmins.Add(new ComponentName(Android.App.Application.Context, Java.Lang.Class.FromType(typeof(DeviceAdmin))));
                    break;
            }
        }

        /// <summary>Grants each step shown before <typeparamref name="T"/> and taps "Suivant".</summary>
        static View NextStepUntil<T>(PermissionsPage page)
        {
            // At most 6 steps, so a step that never advances ends in the IsType assertion rather
            // than an endless loop.
            for (int i = 0; i < 6 && !(Step(page) is T); i++)
            {
                // Granting comes before "Suivant" because a step is not left until its permission
                // is granted (J8).
                Grant(Step(page));
                Tap(page, b => b.Text == "Suivant");
            }
            Assert.IsType<T>(Step(page));
            return Step(page);
        }

        /// <summary>Taps a step's button: the system screen opens for a result; once granted the app comes back.</summary>
        static void StepOpensSettingsAndComesBack<T>(string action, int requestCode, Action grant)
        {
            AppHost.FreshInstall();
            Settings._childIdKey = 3;
            var step = NextStepUntil<T>(OpenPermissionSteps());
            Tap(step);

            var request = AndroidSystem.StartedActivities.Last();
            // The system screen is opened for a result from the current activity with the step's
            // request code.
            Assert.Same(MainActivity.CurrentActivity, request.From);
            Assert.Equal((action, requestCode), (request.Intent.Action, request.RequestCode));
            grant();
            // Gives the app's check time to see the grant and bring MainActivity back.
            Looper.MainLooper.RunFor(500);
            Assert.True(Opens<MainActivity>(LastStarted, ActivityFlags.NewTask | ActivityFlags.ClearTop));
        }

        /// <summary>A linked child on a Xiaomi phone with Android 10; the phone is a Samsung one again afterwards.</summary>
        static void OnXiaomi10(Action test)
        {
            // DeviceInfo is static and shared by tests, so the finally puts the Samsung on Android
            // 11 back even when the test fails.
            AppHost.FreshInstall();
            Settings._childIdKey = 3;
            (DeviceInfo.Manufacturer, DeviceInfo.Version) = ("Xiaomi", new Version(10, 0));
            try
            {
                test();
            }
            finally
            {
                (DeviceInfo.Manufacturer, DeviceInfo.Version) = ("samsung", new Version(11, 0));
            }
        }

        /// <summary>
        /// Depth first, root first.
        /// </summary>
        static IEnumerable<AView> Views(AView view) => new[] { view }.Concat(view is Android.Views.ViewGroup group
            ? Enumerable.Range(0, group.ChildCount).SelectMany(i => Views(group.GetChildAt(i)))
            : Enumerable.Empty<AView>());

        static AView KeypadKey(Activity keypad, string digit)
        {
            var root = keypad.FindViewById(Resource.Id.card_numbertextview);
            // Climbs to the window root because the keys are siblings of the number field, found
            // by their digit Tag.
            while (root.Parent is Android.Views.ViewGroup parent)
                root = parent;
            return Views(root).First(v => v.Tag?.ToString() == digit);
        }

        #endregion

        [Fact]
        public async Task L1_RestrictedAppIsCoveredOnceFunTimeIsOver()
        {
            var service = await ChildSession();
            FunTimeOver();
            Settings._IsUpdatedTimeWon = true;

            Event(service, Game, GameActivity);
            var cover = Shown(Resource.Id.returnBtn);
            Assert.NotNull(cover);
            var layout = (Android.Views.WindowManagerLayoutParams)cover.LayoutParameters;
            // The cover fills the height as an application overlay, so the game behind it cannot
            // be touched.
            Assert.Equal((Android.Views.ViewGroup.LayoutParams.MatchParent, Android.Views.WindowManagerTypes.ApplicationOverlay), (layout.Height, layout.Type));

            // Return removes the cover and goes to the home screen; the game is covered again at
            // its next event.
            cover.FindViewById(Resource.Id.returnBtn).PerformClick();
            Assert.Empty(AndroidSystem.WindowViews);
            Assert.True(IsHome(LastStarted));

            Event(service, Game, GameActivity);
            // The other button removes the cover and brings this app forward.
            Shown(Resource.Id.buttonGoGalletec).FindViewById(Resource.Id.buttonGoGalletec).PerformClick();
            Assert.Empty(AndroidSystem.WindowViews);
            Assert.True(Opens<MainActivity>(LastStarted, ActivityFlags.NewTask | ActivityFlags.ClearTop));
        }

        [Fact]
        public async Task L2_FunTimeUsedIsRecordedOnceWhenBlockingStarts()
        {
            var service = await ChildSession();
            FunTimeOver();
            Settings._IsUpdatedTimeWon = false;
            Settings._StatusInitSwitch = true;
            var sqlite = ServiceLocator.Current.GetInstance<ISQLiteServices>();

            // Two events but one row and one window: the fun time used is recorded only once.
            Event(service, Game, GameActivity);
            Event(service, Game, GameActivity);
            WaitFor(() => PopupNavigation.Instance.PopupStack.OfType<CFunTimeHomePopup>().Any());

            var row = Assert.Single(await sqlite.GetChildTimeWon());
            // 20 minutes at 2 coins a minute and coefficient 1 cost 40 coins, so the balance goes
            // from 100 to 60.
            Assert.Equal((3, 40, TimeSpan.FromMinutes(20)), (row.ChildId, row.CreditSpent, row.TimeWon));
            Assert.Equal(60, (await sqlite.GetChild(3)).Balance);
            Assert.Equal((40, 20, false), (Settings._CoinsSpend, Settings._TimeSpend, Settings._StatusInitSwitch));
            Assert.Single(AndroidSystem.WindowViews);
        }

        [Fact]
        public async Task L1_OnlyRestrictedActivitiesAreCoveredAndOnlyAfterFunTime()
        {
            var service = await ChildSession();
            Settings._IsUpdatedTimeWon = true;
            // Fun time ends in 5 minutes, so nothing is covered yet.
            Settings._DateEndUseApps = DateTime.Now.AddMinutes(5).ToString();
            Event(service, Game, GameActivity);
            Assert.Empty(AndroidSystem.WindowViews);

            FunTimeOver();
            // This app, dialer, SMS, camera and gallery are never covered.
            foreach (var package in new[] { "com.galletec", "com.android.dialer", "com.android.messaging", "com.android.camera", "com.android.gallery" })
                Event(service, package, package + ".MainActivity");
            // A window that is not one of the app's activities passes, unless fun time was just running.
            Event(service, Game, "android.widget.FrameLayout");
            Assert.Empty(AndroidSystem.WindowViews);
            Settings._StatusInitSwitch = true;
            Event(service, Game, "android.widget.FrameLayout");
            Assert.Single(AndroidSystem.WindowViews).FindViewById(Resource.Id.returnBtn).PerformClick();

            // The store is covered only while _StopBlockPlayStore is false.
            Settings._StopBlockPlayStore = true;
            Event(service, "com.android.vending", "com.android.vending.MainActivity");
            Assert.Empty(AndroidSystem.WindowViews);
            Settings._StopBlockPlayStore = false;
            Event(service, "com.android.vending", "com.android.vending.MainActivity");
            Assert.Single(AndroidSystem.WindowViews);
        }

        [Fact]
        public async Task L3_ParentPinOpensSettingsForSixtySeconds()
        {
            var service = await ChildSession();
            Event(service, "com.android.settings", "com.android.settings.Settings");
            // Settings are guarded by the PIN screen instead of an overlay.
            Assert.True(Opens<BlockSettingsActivity>(LastStarted, ActivityFlags.NewTask | ActivityFlags.ClearTop));
            var guard = Create<BlockSettingsActivity>();

            TypePin(guard.FindViewById, SettingsBoxes, "1234");
            guard.FindViewById(Resource.Id.apply_btn).PerformClick();
            Assert.True(Settings._CanAccessSetting);
            Assert.True(guard.IsFinishing);
            Assert.All(SettingsBoxes, id => Assert.Empty(guard.FindViewById<EditText>(id).Text));
            // While access is granted, opening settings starts nothing.
            int starts = AndroidSystem.StartedActivities.Count;
            Event(service, "com.android.settings", "com.android.settings.Settings");
            Assert.Equal(starts, AndroidSystem.StartedActivities.Count);

            // Access lasts 60 s; after that settings are guarded again.
            Looper.MainLooper.RunFor(60000);
            Assert.False(Settings._CanAccessSetting);
            Event(service, "com.android.settings", "com.android.settings.Settings");
            Assert.True(Opens<BlockSettingsActivity>(LastStarted, ActivityFlags.NewTask | ActivityFlags.ClearTop));
        }

        [Fact]
        public void L4_ParentPinRemovesDeviceAdminAndOpensTheUninstallPrompt()
        {
            // No child is linked here: the installer is guarded all the same.
            AppHost.FreshInstall();
            Settings._PinCodeParent = "1234";
            AppHost.GrantAllPermissions();
            AppHost.Launch();
            var service = ConnectService();

            Event(service, Installer, "com.android.packageinstaller.UninstallerActivity");
            var cover = Shown(Resource.Id.buttonDonerUnistall);
            TypePin(cover.FindViewById, UninstallBoxes, "1234");
            cover.FindViewById(Resource.Id.buttonDonerUnistall).PerformClick();

            // The app's device admin must be removed before Android lets it be uninstalled.
            Assert.DoesNotContain(Admin, AndroidSystem.ActiveAdmins);
            Assert.Empty(AndroidSystem.WindowViews);
            Assert.Equal((Intent.ActionDelete, "package:com.galletec", ActivityFlags.NewTask), (LastStarted.Action, LastStarted.Data.ToString(), LastStarted.Flags));
            // The prompt just opened is not covered for 5 s; then the installer is guarded again.
            Event(service, Installer, "com.android.packageinstaller.UninstallerActivity");
            Assert.Empty(AndroidSystem.WindowViews);
            Looper.MainLooper.RunFor(5000);
            Event(service, Installer, "com.android.packageinstaller.UninstallerActivity");
            Assert.NotNull(Shown(Resource.Id.buttonDonerUnistall));

            // The keypad screen does the same.
            AndroidSystem.ActiveAdmins.Add(Admin);
            var keypad = Create<BlockUninstallActivity>();
            // Five keys give "1234": the field keeps four digits only.
            foreach (var digit in "12345")
                KeypadKey(keypad, digit.ToString()).PerformClick();
            Assert.Equal("1234", keypad.FindViewById<TextView>(Resource.Id.card_numbertextview).Text);
            keypad.FindViewById(Resource.Id.donepin_btn).PerformClick();
            Assert.True(Settings._StopBlockUninstall);
            Assert.DoesNotContain(Admin, AndroidSystem.ActiveAdmins);
            Assert.Equal(Intent.ActionDelete, LastStarted.Action);
        }

        [Fact]
        public async Task L3_L4_WrongPinIsRefusedOnEveryPinScreen()
        {
            var service = await ChildSession();
            var guard = Create<BlockSettingsActivity>();
            // The right digits in the wrong order are refused, as a three-digit pin is below.
            TypePin(guard.FindViewById, SettingsBoxes, "1243");
            guard.FindViewById(Resource.Id.apply_btn).PerformClick();
            Assert.Equal("Incorrect Pin Code", guard.FindViewById<TextView>(Resource.Id.invalidcodetxt).Text);
            Assert.False(Settings._CanAccessSetting || guard.IsFinishing);
            Assert.All(SettingsBoxes, id => Assert.Empty(guard.FindViewById<EditText>(id).Text));

            Event(service, Installer, "com.android.packageinstaller.UninstallerActivity");
            var cover = Shown(Resource.Id.buttonDonerUnistall);
            TypePin(cover.FindViewById, UninstallBoxes, "123");
            cover.FindViewById(Resource.Id.buttonDonerUnistall).PerformClick();
            Assert.Equal("Incorrect Pin Code", ((TextView)cover.FindViewById(Resource.Id.wrongPinText)).Text);
            // The same cover stays up, with its boxes cleared for another try.
            Assert.Same(cover, Assert.Single(AndroidSystem.WindowViews));
            Assert.All(UninstallBoxes, id => Assert.Empty(((EditText)cover.FindViewById(id)).Text));

            var keypad = Create<BlockUninstallActivity>();
            KeypadKey(keypad, "1").PerformClick();
            keypad.FindViewById(Resource.Id.donepin_btn).PerformClick();
            Assert.Equal("Le pin est invalide", AndroidSystem.Toasts.Last());
            Assert.False(Settings._StopBlockUninstall || keypad.IsFinishing);
            // A wrong pin leaves the device admin in place, so uninstalling stays blocked.
            Assert.Contains(Admin, AndroidSystem.ActiveAdmins);
        }

        [Fact]
        public void L5_BlockScreenReturnsToTheHomeScreen()
        {
            AppHost.FreshInstall();
            var block = Create<BlockAppActivity>();
            Assert.True(block.Window.HasFeature(Android.Views.WindowFeatures.NoTitle));
            Assert.Equal(Android.Views.WindowManagerFlags.Fullscreen, block.Window.Flags);
            block.FindViewById(Resource.Id.returnBtn).PerformClick();
            Assert.True(IsHome(LastStarted) && block.IsFinishing);

            block = Create<BlockAppActivity>();
            block.OnBackPressed();
            Assert.True(IsHome(LastStarted) && block.IsFinishing);
            // Two starts, one for each way out; creating the activity starts nothing.
            Assert.Equal(2, AndroidSystem.StartedActivities.Count);
        }

        [Fact]
        public async Task L6_ChildHomeKeepsAForegroundServiceRunningUntilLogOut()
        {
            var service = await ChildSession();
            var foreground = Assert.IsType<BackgroundService>(Assert.Single(AndroidSystem.RunningServices.Values));
            Assert.Equal(NotificationImportance.Default, AndroidSystem.NotificationChannels["default"].Importance);
            // The foreground notification has id 1 on channel "default".
            var notification = AndroidSystem.ForegroundNotifications[1];
            Assert.Equal(("default", "All Application are blocked with GalleTec", 17301595), (notification.ChannelId, notification.ContentTitle, notification.SmallIcon));
            // The "Accessibility" message sent with the start sets the service's events.
            Assert.Equal(EventTypes.WindowStateChanged | EventTypes.ViewFocused, service.ServiceInfo.EventTypes);

            // Killed during a child session, it asks to be started again.
            var context = Android.App.Application.Context;
            // Stopping it during a child session sends a restart broadcast and a new service
            // instance runs.
            Assert.True(context.StopService(new Intent(context, typeof(BackgroundService))));
            Assert.True(Opens<RestartServiceReceiver>(AndroidSystem.SentBroadcasts.Last(), 0));
            Assert.NotSame(foreground, Assert.Single(AndroidSystem.RunningServices.Values));

            // Log out (PinLogOutViewModel): the session ends, then the service stops for good.
            Settings._IsChildSession = false;
            DependencyService.Get<IBlockApplications>().StopServiceRunning();
            Assert.Empty(AndroidSystem.RunningServices);
            // Still the broadcast from the kill above: the log out sends none.
            Assert.Single(AndroidSystem.SentBroadcasts);

            // On Android 7.1 (API 25), which has no notification channels, the child home starts it in the foreground too.
            Build.VERSION.SdkInt = (BuildVersionCodes)25;
            Assert.IsType<CHomeMainPage>(AppHost.Launch());
            Assert.IsType<BackgroundService>(Assert.Single(AndroidSystem.RunningServices.Values));
            notification = AndroidSystem.ForegroundNotifications[1];
            Assert.Equal((null, "All Application are blocked with GalleTec"), (notification.ChannelId, notification.ContentTitle));
        }

        [Fact]
        public void L7_ChildHomeOpensOnlyWithTheFourPermissions()
        {
            AppHost.FreshInstall();
            Settings._childIdKey = 3;
            AppHost.GrantAllPermissions();
            // Usage access allowed but no usage seen yet does not count.
            AndroidSystem.UsageStats.Clear();
            Assert.IsType<PermissionStartPage>(AppHost.Launch());
            Assert.Equal((true, false, true, true), (Settings._PermessionOverlayKey, Settings._PermessionUsageData,
                Settings._PermessionAccessibilityKey, Settings._PermessionDeviceAdmin));

            AndroidSystem.UsageStats.Add(new Android.App.Usage.UsageStats { PackageName = "com.galletec" });
            Assert.IsType<CHomeMainPage>(AppHost.Launch());
        }

        [Fact]
        public void L8_RequestKeepsCheckingUntilGrantedThenBringsTheAppBack()
        {
            AppHost.FreshInstall();
            AppHost.Launch();
            var block = DependencyService.Get<IBlockApplications>();
            block.RequestAccessibilityPermission();
            block.RequestUsagePermession();
            // Request codes: 5 for accessibility, 4 for usage access, as in J2 and J3.
            Assert.Equal(new[] { 5, 4 }, AndroidSystem.StartedActivities.Select(s => s.RequestCode));

            Looper.MainLooper.RunFor(5000);
            Assert.Equal(2, AndroidSystem.StartedActivities.Count);
            // Only the latest request is still checked: granting the first one brings nothing back.
            EnableAccessibilityService();
            Looper.MainLooper.RunFor(5000);
            Assert.Equal(2, AndroidSystem.StartedActivities.Count);

            AllowUsageAccess();
            Looper.MainLooper.RunFor(500);
            Assert.True(Opens<MainActivity>(LastStarted, ActivityFlags.NewTask | ActivityFlags.ClearTop));
            // Once the app is back, checking stops: 5 s later nothing more is started.
            Looper.MainLooper.RunFor(5000);
            Assert.Equal(3, AndroidSystem.StartedActivities.Count);
        }

        [Fact]
        public void L9_LoginEntriesAreStyledByTheEntryRenderer()
        {
            AppHost.FreshInstall();
            AppHost.Launch();
            var entries = Tree(new PCreateLoginAccountPage()).OfType<CustomEntry>().ToList();
            var email = entries.Single(e => e.InputType == "Email");
            var renderer = Registrar.Registered.GetHandlerForObject<EntryRenderer>(email, Android.App.Application.Context);
            Assert.IsType<CustomEntryRenderer>(renderer);
            // The native control exists only once the renderer has its element.
            renderer.SetElement(email);

            var control = renderer.Control;
            Assert.Equal(Resource.Id.email_field, control.Id);
            // Padding 24 on each side, 25 between the 30 by 30 icon and the text; the border is 1
            // wide in LineColor over PlaceholderBackgroundColor.
            Assert.Equal((24, 24, 25), (control.PaddingLeft, control.PaddingRight, control.CompoundDrawablePadding));
            var icon = (Android.Graphics.Drawables.BitmapDrawable)control.GetCompoundDrawables()[0];
            Assert.Equal((30, 30), (icon.Bitmap.Width, icon.Bitmap.Height));
            var border = (Android.Graphics.Drawables.GradientDrawable)control.Background;
            Assert.Equal((1, (int)email.LineColor.ToAndroid(), (int)email.PlaceholderBackgroundColor.ToAndroid()),
                (border.StrokeWidth, border.StrokeColor, border.Color));
        }

        [Fact]
        public async Task L10_ScreenOffTimeDuringAChildSessionEarnsCoins()
        {
            var service = await ChildSession();
            AndroidSystem.Broadcast(new Intent(Intent.ActionScreenOff));
            // 30 minutes with the screen off.
            Looper.MainLooper.RunFor(30 * 60000);
            AndroidSystem.Broadcast(new Intent(Intent.ActionUserPresent));
            AndroidSystem.Broadcast(new Intent(Intent.ActionScreenOn));

            WaitFor(() => PopupNavigation.Instance.PopupStack.OfType<CScrenOffLinePopup>().Any());
            var sqlite = ServiceLocator.Current.GetInstance<ISQLiteServices>();
            var row = Assert.Single(await sqlite.GetChildScreenLock());
            // The 30 minutes off earn 10 coins, so the balance goes from 100 to 110.
            Assert.Equal((3, 10, 30), (row.ChildId, row.CoinsWon, row.TimeOffLine));
            Assert.Equal(110, (await sqlite.GetChild(3)).Balance);
            Assert.Equal((10, 30), (Settings._CoinsWonOffLine, Settings._TimeOffLine));

            // Unbinding unregisters the screen receivers.
            service.OnUnbind(null);
            Assert.Empty(AndroidSystem.Receivers);
        }

        [Fact]
        public void J1_XiaomiOnAndroid10GetsItsStepsAndTheBackgroundStep_OtherPhonesStart() => OnXiaomi10(() =>
        {
            var page = OpenPermissionSteps();
            // Xiaomi gets its own 10 steps, and background running still has to be granted.
            Assert.Equal(10, StaticList.AndroidPermissions.Count);
            Assert.All(StaticList.AndroidPermissions, p => Assert.StartsWith("xiaomi_", p.Photo));
            Assert.Equal((false, true), (Settings._PermessionRunningBackground, Settings._PermessionBatteryOptimization));
            Assert.IsType<OverlayPermissionPage>(Step(page));

            // A maker without steps of its own.
            DeviceInfo.Manufacturer = "Google";
            page = OpenPermissionSteps();
            Assert.Equal((true, true), (Settings._PermessionRunningBackground, Settings._PermessionBatteryOptimization));
            Assert.IsType<OverlayPermissionPage>(Step(page));

            // A Samsung whose config request is cut on the way.
            DeviceInfo.Manufacturer = "samsung";
            // Cleared so a toast from an earlier test cannot satisfy the wait below.
            Xamarin.CommunityToolkit.Extensions.VisualElementExtension.LastToast = null;
            AppHost.CutOff = path => path == "/globalconfigs/getandroidpermission";
            page = OpenPermissionSteps();
            // A failed config request shows a toast; the steps still start at the overlay step.
            WaitFor(() => AppHost.Toast == "Un problème est survenu, merci de réessayer");
            Assert.IsType<OverlayPermissionPage>(Step(page));
            AppHost.CutOff = null;
        });

        [Fact]
        public void J2_AccessibilityStep() => StepOpensSettingsAndComesBack<AccessibilityPermissionPage>(
            Android.Provider.Settings.ActionAccessibilitySettings, 5, () => EnableAccessibilityService());

        [Fact]
        public void J3_UsageDataStep() => StepOpensSettingsAndComesBack<UsageDataPermissionPage>(
            Android.Provider.Settings.ActionUsageAccessSettings, 4, () => AllowUsageAccess());

        [Fact]
        public void J6_OverlayStep() => StepOpensSettingsAndComesBack<OverlayPermissionPage>(
            Android.Provider.Settings.ActionManageOverlayPermission, 3, () => AndroidSystem.CanDrawOverlays = true);

        [Fact]
        public void J7_DeviceAdminStep() => StepOpensSettingsAndComesBack<DeviceAdminPermissionPage>(
            Android.App.Admin.DevicePolicyManager.ActionAddDeviceAdmin, 6, () => AndroidSystem.ActiveAdmins.Add(
                (ComponentName)AndroidSystem.StartedActivities.Last().Intent.GetParcelableExtra(Android.App.Admin.DevicePolicyManager.ExtraDeviceAdmin)));

        [Fact]
        public void J4_BackgroundStepOpensTheXiaomiPermissionEditorOnXiaomiOnly() => OnXiaomi10(() =>
        {
            var step = NextStepUntil<RunningBackgroundPermissionPage>(OpenPermissionSteps());
            // Only Brand "Xiaomi" opens the editor; a Redmi starts nothing even though the maker
            // is Xiaomi.
            Build.Brand = "Redmi";
            Tap(step);
            Assert.Empty(AndroidSystem.StartedActivities);

            Build.Brand = "Xiaomi";
            Tap(step);
            var request = AndroidSystem.StartedActivities.Single();
            Assert.Equal(("miui.intent.action.APP_PERM_EDITOR", "com.miui.securitycenter", "com.galletec", 7),
                (request.Intent.Action, request.Intent.Component.PackageName, request.Intent.GetStringExtra("extra_pkgname"), request.RequestCode));
        });

        [Fact]
        public void J8_FinishingTheStepsOpensTheChildHome()
        {
            AppHost.FreshInstall();
            Settings._childIdKey = 3;
            var page = OpenPermissionSteps();
            // A step stays on screen until the system reports its permission granted.
            Tap(page, b => b.Text == "Suivant");
            Assert.IsType<OverlayPermissionPage>(Step(page));
            NextStepUntil<DeviceAdminPermissionPage>(page);
            Tap(page, b => b.Text == "Suivant");
            Assert.IsType<DeviceAdminPermissionPage>(Step(page));
            Assert.IsType<PermissionsPage>(AppHost.Shown);

            // The last step too moves on only once the device admin is active.
            Grant(Step(page));
            Tap(page, b => b.Text == "Suivant");
            WaitFor(() => AppHost.Shown is PermissionFinishPage);

            Tap(AppHost.Shown);
            WaitFor(() => AppHost.Shown is CHomeMainPage);
            // The child home replaces the stack instead of being pushed onto the steps.
            Assert.Single(Application.Current.MainPage.Navigation.NavigationStack);
        }
    }
}
