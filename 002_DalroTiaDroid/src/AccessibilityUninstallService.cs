/*
 * Runs as an accessibility service that watches window and focus events and covers the screen with
 * full-screen overlays during a child session. OnServiceConnected builds the home intent, the
 * restricted package list, both overlay views with their button and PIN handlers, and a
 * screen-state receiver. OnAccessibilityEvent then decides for each event whether to open the
 * settings block activity, add the uninstall overlay, or add the apps overlay and record used time
 * through UpdateChildSold. Both overlays share one layoutParams and the windowManager; each is
 * added only while it has no parent and is removed by its own buttons. After a correct parent PIN,
 * canUninstallApp leaves the installer screen uncovered for five seconds.
 */
using Android.AccessibilityServices;
using Android.App;
using Android.App.Admin;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Net;
using Android.OS;
using Android.Provider;
using Android.Runtime;
using Android.Telecom;
using Android.Views;
using Android.Widget;
using CommonServiceLocator;
using DalroTia.Droid.BroadcastReceivers;
using DalroTia.Models;
using DalroTia.Services;
using DalroTia.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Button = Android.Widget.Button;
using Settings = DalroTia.Utils.Settings;
using View = Android.Views.View;

namespace DalroTia.Droid
{
    /// <summary>
    /// The system binds the service through BIND_ACCESSIBILITY_SERVICE. Its event mask and flags
    /// come from the XML config until the "Accessibility" message replaces them.
    /// </summary>
    [Service(Label = "Galletec App", Permission = "android.permission.BIND_ACCESSIBILITY_SERVICE")]
    [IntentFilter(new String[] { "android.accessibilityservice.AccessibilityService" })]
    [MetaData("android.accessibilityservice", Resource = "@xml/accessibility_service_config")]
    public class AccessibilityUninstallService : AccessibilityService
    {
        // Cached window manager, used by every AddView and RemoveView call on the overlays.
        IWindowManager windowManager;
        View blockAppsView;
        View blockSettingsView;
        View blockUninstallView;

        WindowManagerLayoutParams layoutParams;
        // Packages that are blocked once time runs out. The list is computed only once, when the
        // service connects, so apps installed later are not in it.
        List<string> StringItemPackages = new List<string>();
        BroadcastReceiver mReceiver = null;
        // Read together with Settings._CanAccessSetting: the settings app stays open if either of
        // them is true.
        bool canAccessSetting;
        // Set to true for five seconds after a correct parent PIN in DoneUninstallClick. While it
        // is true, installer events add no overlay.
        bool canUninstallApp;

        Intent startMain;


        protected override void OnServiceConnected()
        {
            base.OnServiceConnected();
            StringItemPackages = GetRestrictedAppsPackages();
            // Home intent with NewTask, which a service needs because it has no task of its own.
            // The return buttons start it to leave the blocked app.
            startMain = new Intent(Intent.ActionMain);
            startMain.AddCategory(Intent.CategoryHome);
            startMain.SetFlags(ActivityFlags.NewTask);
            windowManager = this.GetSystemService(WindowService).JavaCast<IWindowManager>();
            // Inflate the layouts we will use for our block (Galletec icon + block button)
            LayoutInflater inflater = (LayoutInflater)BaseContext.GetSystemService(Context.LayoutInflaterService);

            // Inflated without a parent so the view can be attached directly to the window
            // manager. Parent stays null until AddView, and the event handler checks exactly that.
            blockAppsView = inflater.Inflate(Resource.Layout.block_apps_layout, null);
            var btnReturn = (Button)blockAppsView.FindViewById(Resource.Id.returnBtn);
            var btnGotoGalletec = (TextView)blockAppsView.FindViewById(Resource.Id.buttonGoGalletec);

            // The handlers close over the fields, so the buttons act on the same view instance
            // that OnAccessibilityEvent adds.
            btnReturn.Click += (e, p) => { ReturnClick(windowManager, blockAppsView); };
            btnGotoGalletec.Click += (e, p) => { GoGalletec_Click(windowManager, blockAppsView); };

            blockUninstallView = inflater.Inflate(Resource.Layout.block_uninstall_layout, null);
            var btnReturnUninstall = (Button)blockUninstallView.FindViewById(Resource.Id.returnBtnUninstall);
            var btnDoneUninstall = (Button)blockUninstallView.FindViewById(Resource.Id.buttonDonerUnistall);
            var btnGoGalletec = (TextView)blockUninstallView.FindViewById(Resource.Id.buttonGoGalletecUninstall);

            btnReturnUninstall.Click += (e, p) => { ReturnClick(windowManager, blockUninstallView); };
            btnGoGalletec.Click += (e, p) => { GoGalletec_Click(windowManager, blockUninstallView); };
            btnDoneUninstall.Click += (e, p) => { DoneUninstallClick(windowManager); };

            // The PIN is typed one digit per field. The handlers below move focus forward; the
            // fourth field has no handler because DoneUninstallClick reads it.
            EditText ed1 = (EditText)blockUninstallView.FindViewById(Resource.Id.edittext1);
            EditText ed2 = (EditText)blockUninstallView.FindViewById(Resource.Id.edittext2);
            EditText ed3 = (EditText)blockUninstallView.FindViewById(Resource.Id.edittext3);
            EditText ed4 = (EditText)blockUninstallView.FindViewById(Resource.Id.edittext4);

            ed1.AfterTextChanged += (s, e) =>
            {
                // Only non-empty text advances the focus, so clearing the fields in
                // DoneUninstallClick fires these handlers without moving focus. The next field is
                // emptied before it takes focus.
                if (ed1.Text.Length > 0)
                {
                    ed1.ClearFocus();
                    ed2.Text = string.Empty;
                    ed2.RequestFocus();
                }
            };
            ed2.AfterTextChanged += (s, e) =>
            {
                if (ed2.Text.Length > 0)
                {
                    ed2.ClearFocus();
                    ed3.Text = string.Empty;
                    ed3.RequestFocus();
                }
            };
            ed3.AfterTextChanged += (s, e) =>
            {
                if (ed3.Text.Length > 0)
                {
                    ed3.ClearFocus();
                    ed4.Text = string.Empty;
                    ed4.RequestFocus();
                }
            };

            // Full-screen overlay. Flags 0 leaves the window focusable and touchable, so it takes
            // input from the app beneath it and the PIN fields can receive the keyboard.
            layoutParams = new WindowManagerLayoutParams(
                   WindowManagerLayoutParams.MatchParent,
                   WindowManagerLayoutParams.MatchParent,
                  WindowManagerTypes.ApplicationOverlay,
                  0,
                  Format.Translucent);

            // Screen-on, screen-off and unlock broadcasts go to ScreenLockReceiver. It is
            // registered here and unregistered in OnUnbind.
            IntentFilter filter = new IntentFilter(Intent.ActionScreenOn);
            filter.AddAction(Intent.ActionScreenOff);
            filter.AddAction(Intent.ActionUserPresent);
            mReceiver = new ScreenLockReceiver();
            RegisterReceiver(mReceiver, filter);

            // On the "Accessibility" message the service narrows its events to window-state
            // changes and view focus. It also asks for view IDs and for views not marked
            // important.
            MessagingCenter.Subscribe<string>(this, "Accessibility", (sender) =>
                {
                    AccessibilityServiceInfo info = new AccessibilityServiceInfo();
                    info.EventTypes = global::Android.Views.Accessibility.EventTypes.WindowStateChanged |
                                      global::Android.Views.Accessibility.EventTypes.ViewFocused;
                    info.Flags = AccessibilityServiceFlags.ReportViewIds | AccessibilityServiceFlags.IncludeNotImportantViews;
                    info.FeedbackType = FeedbackFlags.AllMask;
                    SetServiceInfo(info);
                });
        }

        public async override void OnAccessibilityEvent(global::Android.Views.Accessibility.AccessibilityEvent e)
        {
            try
            {
                // Events without a package or class name are ignored, which also makes the Equals
                // calls below safe.
                if (e.PackageName != null && e.ClassName != null)
                {

                    // In a child session, settings, installer and restricted apps are checked in
                    // that order, and each branch returns. Outside a session, only the installer
                    // is watched.
                    if (Settings._IsChildSession)
                    {
                        if (e.PackageName != null && e.PackageName.Equals("com.android.settings"))
                        {
                            // Settings stay open only when either flag allows it. Otherwise
                            // BlockSettingsActivity is started on top of them.
                            if (!Settings._CanAccessSetting && !canAccessSetting)
                            {
                                Intent intentError = new Intent(this, typeof(BlockSettingsActivity));
                                intentError.AddFlags(ActivityFlags.NewTask | ActivityFlags.ClearTop);
                                StartActivity(intentError);
                            }
                            return;
                        }
                        else if (e.PackageName != null
                            && (e.PackageName.Equals("com.google.android.packageinstaller") || e.PackageName.Equals("com.android.packageinstaller")))
                        {
                            // Parent is non-null while the overlay is attached, and adding it
                            // again would throw. Repeated installer events are therefore ignored
                            // until a button removes the overlay.
                            if (!canUninstallApp && blockUninstallView.Parent == null)
                            {
                                windowManager.AddView(blockUninstallView, layoutParams);

                            }
                            return;
                        }
                        else
                        {
                            // Blocking starts only once the stored end time has passed. With an
                            // end of 15:00 and a current time of 14:50, this branch does nothing
                            // and the event falls through.
                            var timeActualEnd = Convert.ToDateTime(Settings._DateEndUseApps);
                            if (timeActualEnd <= DateTime.Now)
                            {
                                if (e.PackageName != null && StringItemPackages.Contains(e.PackageName))
                                {
                                    if (Settings._StopBlockPlayStore && e.PackageName != null && e.PackageName.Equals("com.android.vending")) { return; }


                                    // Events for views and dialogs carry class names that are not
                                    // activities. tryGetActivity returns null for those, and then
                                    // only _StatusInitSwitch can still trigger the block.
                                    ComponentName cn = new ComponentName(e.PackageName, e.ClassName);
                                    ActivityInfo activityInfo = tryGetActivity(cn);
                                    bool isActivity = activityInfo != null;
                                    if (isActivity || Settings._StatusInitSwitch)
                                    {
                                        // Used time is recorded only when the overlay is newly
                                        // added, not on every later event while it is shown.
                                        if (blockAppsView.Parent == null)
                                        {
                                            windowManager.AddView(blockAppsView, layoutParams);
                                            // The flag is set before the await so that events
                                            // arriving while the insert runs do not record the
                                            // same used time twice. UpdateChildSold clears it
                                            // again only when the time record is not stored.
                                            if (!Settings._IsUpdatedTimeWon)
                                            {
                                                Settings._IsUpdatedTimeWon = true;
                                                await UpdateChildSold();
                                            }
                                        }
                                    }
                                }
                                return;
                            }
                        }
                    }
                    else
                    {
                        // Without a child session the uninstall overlay still covers the
                        // installer, so the parent PIN is needed either way.
                        if (!canUninstallApp && (e.PackageName.Equals("com.google.android.packageinstaller") ||
                            e.PackageName.Equals("com.android.packageinstaller")))
                        {
                            if (!canUninstallApp && blockUninstallView.Parent == null)
                            {
                                windowManager.AddView(blockUninstallView, layoutParams);


                            }
                        }
                        return;
                    }

                }
            }
            catch (Exception ex)
            {
                // Errors from any event are passed to ExceptionsMsgs with the class name and go no
                // further, so the service keeps receiving later events.
                ExceptionsMsgs.DisplayMsg(ex.Message, this.GetType().Name);
            }
        }

        // Checks the four digits against the parent PIN. For example, fields 1, 2, 3 and 4 join to
        // "1234", which must equal Settings._PinCodeParent exactly.
        private void DoneUninstallClick(IWindowManager windowManager)
        {
            EditText ed1 = (EditText)blockUninstallView.FindViewById(Resource.Id.edittext1);
            EditText ed2 = (EditText)blockUninstallView.FindViewById(Resource.Id.edittext2);
            EditText ed3 = (EditText)blockUninstallView.FindViewById(Resource.Id.edittext3);
            EditText ed4 = (EditText)blockUninstallView.FindViewById(Resource.Id.edittext4);
            TextView tvError = (TextView)blockUninstallView.FindViewById(Resource.Id.wrongPinText);

            if ((ed1.Text + ed2.Text + ed3.Text + ed4.Text).Equals(Settings._PinCodeParent))
            {
                // On a match the device admin is removed first, because Android does not uninstall
                // a package while it is an active device administrator. Then the overlay is
                // removed and the uninstall dialog opens.
                canUninstallApp = true;
                tvError.Text = string.Empty;
                var devicePolicyManager = (DevicePolicyManager)GetSystemService(DevicePolicyService);
                var componentName = new ComponentName(this, Java.Lang.Class.FromType(typeof(DeviceAdmin)));
                devicePolicyManager.RemoveActiveAdmin(componentName);
                windowManager.RemoveView(blockUninstallView);
                // A handler on the main looper resets canUninstallApp after 5000 ms. Installer
                // events caused by the delete intent pass during that time, and later ones are
                // covered again.
                Handler handler = new Handler(Looper.MainLooper);
                handler.PostDelayed(() => {
                    canUninstallApp = false;
                }, 5000);
                Intent uninstallIntent = new Intent(Intent.ActionDelete);
                uninstallIntent.SetData(global::Android.Net.Uri.Parse("package:com.galletec"));
                uninstallIntent.SetFlags(ActivityFlags.NewTask);
                StartActivity(uninstallIntent);
            }
            else
            {
                tvError.Text = "Incorrect Pin Code";
            }
            // The fields are cleared on both outcomes. Empty text does not trigger the focus
            // handlers.
            ed1.Text = string.Empty;
            ed2.Text = string.Empty;
            ed3.Text = string.Empty;
            ed4.Text = string.Empty;
        }
        // Removes the overlay and opens MainActivity. ClearTop brings an existing instance forward
        // instead of stacking a new one.
        private void GoGalletec_Click(IWindowManager windowManager, View view)
        {
            windowManager.RemoveView(view);
            Intent i = new Intent(this, typeof(MainActivity));
            i.AddFlags(ActivityFlags.NewTask | ActivityFlags.ClearTop);
            this.StartActivity(i);
        }

        // Removes the given overlay and sends the user to the home screen, the same exit that
        // BlockAppActivity uses.
        private void ReturnClick(IWindowManager windowmanager, View view)
        {

            windowmanager.RemoveView(view);
            StartActivity(startMain);
        }

        public override void OnInterrupt() { }

        public override void OnRebind(Intent intent)
        {
            base.OnRebind(intent);
        }

        public override bool OnUnbind(Intent intent)
        {
            // Pairs with RegisterReceiver in OnServiceConnected.
            UnregisterReceiver(mReceiver);
            return base.OnUnbind(intent);
        }
        public override void OnTaskRemoved(Intent rootIntent)
        {
            base.OnTaskRemoved(rootIntent);
        }


        // Builds the restricted list from packages that have a launcher activity. It then takes
        // out the settings app, the dialer, the SMS app, the camera and gallery apps, and the
        // package that the uninstall intent targets.
        List<string> GetRestrictedAppsPackages()
        {
            var mainIntent = new Intent(Intent.ActionMain, null);
            mainIntent.AddCategory(Intent.CategoryLauncher);

            //find active apps
            var list = PackageManager.QueryIntentActivities(mainIntent, 0)
                .Select(x => x.ActivityInfo.PackageName).ToList();
            //remove this app from list
            var telecomManager = (TelecomManager)GetSystemService(TelecomService);
            // The system dialer is preferred. The default dialer is used only when the system
            // dialer is null or empty.
            var dialerPackageName = telecomManager.SystemDialerPackage;
            if (string.IsNullOrEmpty(dialerPackageName))
                dialerPackageName = telecomManager.DefaultDialerPackage;

            var smsPackageName = Telephony.Sms.GetDefaultSmsPackage(this);
            var intent = new Intent(MediaStore.ActionImageCapture);
            // First keeps a single camera package. If no activity handles image capture, it
            // throws.
            var cameraPackageName = PackageManager.QueryIntentActivities(intent, PackageInfoFlags.MatchDefaultOnly)
               .Select(x => x.ActivityInfo.PackageName).ToList().First();

            Intent galleryIntent = new Intent(Intent.ActionPick, MediaStore.Images.Media.ExternalContentUri);
            var gallertPackageNames = PackageManager.QueryIntentActivities(galleryIntent, PackageInfoFlags.MatchDefaultOnly)
            .Select(x => x.ActivityInfo.PackageName).ToList();
            

            // List.Remove drops only the first occurrence of each name. Except, below, removes
            // every match and also collapses any remaining duplicates, because it works like a
            // set.
            list.Remove("com.galletec");
            list.Remove("com.android.settings");
            list.Remove(dialerPackageName);
            list.Remove(smsPackageName);
            list.Remove(cameraPackageName);
            list = list.Except(gallertPackageNames).ToList();

            return list;
        }
        // Records the session's used time once the apps are blocked. The duration is end minus
        // start, so 14:00 to 14:30 gives 30 minutes, which CalculateCoinsInverse turns into coins.
        // The insert result decides whether credit is updated and the home page notified.
        private async Task<bool> UpdateChildSold()
        {
            // No home sync pulls the balance between the time record and the credit spent.
            await StaticList.SyncGate.WaitAsync();
            int result = 0;
            try
            {
                var totaltimeuseapp = Convert.ToDateTime(Settings._DateEndUseApps) - Convert.ToDateTime(Settings._DateStartUseApps);
                var coinsfinal = await ServiceLocator.Current.GetInstance<IConvertTimeServices>().CalculateCoinsInverse(totaltimeuseapp.TotalMinutes);

                var timeWonChild = new TimeWonChild()
                {
                    ChildId = Settings._childIdKey,
                    CreditSpent = coinsfinal,
                    DateCreated = DateTime.Now,
                    TimeWon = totaltimeuseapp
                };
                result = await ServiceLocator.Current.GetInstance<ISQLiteServices>().InsertChildTimeWon(timeWonChild);
                // Only a stored record (a positive result) clears the init switch, saves the spent
                // coins and minutes and updates the child's credit.
                if (result > 0)
                {
                    Settings._StatusInitSwitch = false;
                    Settings._IsUpdatedTimeWon = true;
                    Settings._CoinsSpend = coinsfinal;
                    // Convert.ToInt32 rounds to the nearest whole minute and rounds halves to
                    // even, so 30.5 becomes 30.
                    Settings._TimeSpend = Convert.ToInt32(totaltimeuseapp.TotalMinutes);
                    await ServiceLocator.Current.GetInstance<ISQLiteServices>().UpdateChildCredit(Settings._childIdKey, coinsfinal, false, true);
                    MessagingCenter.Send<string>("FromBlockApps", "CHomePage");

                    return true;
                }
                Settings._IsUpdatedTimeWon = false;
                return false;
            }
            catch (Exception)
            {
                // A failure before the time record is stored allows the next block to try again,
                // as a failed insert does.
                if (result <= 0)
                    Settings._IsUpdatedTimeWon = false;
                return false;
            }
            finally
            {
                // Released in finally, so a failing insert or credit update never leaves the gate
                // held.
                StaticList.SyncGate.Release();
            }
        }

        // Returns the package of the activity that resolves the home intent.
        private String LauncherPackageName()
        {
            // Create an intent that identifies the Home launcher.
            Intent intent = new Intent(Intent.ActionMain);
            intent.AddCategory(Intent.CategoryHome);
            // Find the matching activity and get its package name. Don't filter the result,
            // in case the user has selected "Always use this action to perform this action"
            // and the matching activity package is set as the default launcher.
            ResolveInfo resolveInfo = PackageManager.ResolveActivity(intent, PackageInfoFlags.MatchDefaultOnly);
            return resolveInfo.ActivityInfo.PackageName;

        }
        // Returns the ActivityInfo for the component, or null when the package manager has no
        // activity by that name.
        private ActivityInfo tryGetActivity(ComponentName componentName)
        {
            try
            {
                return PackageManager.GetActivityInfo(componentName, PackageInfoFlags.GetActivities | PackageInfoFlags.GetMetaData);
            }
            catch (PackageManager.NameNotFoundException)
            {
                return null;
            }
        }


    }
}
