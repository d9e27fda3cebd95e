/*
 * Android side of the app-blocking interface, registered with the Xamarin.Forms DependencyService.
 * Each request method opens a system settings screen and then polls the matching check in
 * CheckPermissionServices through one shared handler and runnable, bringing MainActivity back once
 * the grant shows up. CheckAllPermessions copies the four checks into Utils.Settings flags, and
 * ActionServiceStart and StopServiceRunning start and stop BackgroundService. Two full-screen PIN
 * activities compare what is typed with Utils.Settings._PinCodeParent. On a match, the first
 * removes the device admin and opens the uninstall dialog, and the second sets _CanAccessSetting
 * for one minute.
 */
using System;
using DalroTia.Interfaces;
using Android.Provider;
using Android.Content;
using Xamarin.Essentials;
using Android.App;
using Android.Views;
using Android.Widget;
using System.Collections.Generic;
using Xamarin.Forms.Internals;

[assembly: Xamarin.Forms.Dependency(typeof(DalroTia.Droid.BlockApplications))]

namespace DalroTia.Droid
{
    /// <summary>
    /// All request methods share the handler and runnable fields, so each new request cancels the
    /// posted ticks of the previous poll before it replaces the runnable.
    /// </summary>
    public class BlockApplications : IBlockApplications
    {
        TextView numbertextview;
        Java.Lang.Runnable runnable;
        Context context;

        /// <summary>
        /// Each settings screen gets its own request code in StartActivityForResult, so a result
        /// can be told apart by its code.
        /// </summary>
        int REQUEST_CODE_OVERLAY = 3;
        int REQUEST_CODE_USAGEDATA = 4;
        int REQUEST_CODE_ACCESSIBILITY = 5;
        int REQUEST_CODE_DEVICEADMIN = 6;
        int REQUEST_CODE_RUNNINGBACKGROUND = 7;
        int REQUEST_CODE_BATTERYOPTIMIZATION = 8;

        /// <summary>
        /// The parameterless Handler binds to the Looper of the thread that constructs this object,
        /// so every poll tick runs on that thread.
        /// </summary>
        Android.OS.Handler handler = new Android.OS.Handler();

        public BlockApplications()
        {
            // The application context outlives any activity. Starting an activity from it needs
            // ActivityFlags.NewTask, which is why every poll and DeletePackage add that flag.
            context = Android.App.Application.Context;
        }

        public void RequestOverlayPermession()
        {
            try
            {
                // The "package:" URI opens the overlay page for this app alone instead of the list
                // of all apps.
                Intent intent = new Intent(Android.Provider.Settings.ActionManageOverlayPermission, Android.Net.Uri.Parse("package:" + Android.App.Application.Context.PackageName));
                MainActivity.CurrentActivity.StartActivityForResult(intent, REQUEST_CODE_OVERLAY);

                // Polls every 500 ms until the overlay permission is granted, then brings
                // MainActivity back to the front. The field keeps only the most recent poll, so a
                // later request stops the earlier one and replaces it.
                handler.RemoveCallbacks(runnable);
                runnable = new Java.Lang.Runnable(() =>
                {
                    // On success, NewTask is needed because context is the application context.
                    // ClearTop drops any activities above an existing MainActivity, so the user
                    // lands on it directly.
                    if (CheckPermissionServices.checkOverlayPermission())
                    {

                        Intent startMain = new Intent(context, typeof(MainActivity));
                        startMain.AddFlags(ActivityFlags.NewTask | ActivityFlags.ClearTop);
                        context.StartActivity(startMain);
                        handler.RemoveCallbacks(runnable);
             
                    }
                    else
                    {
                        handler.PostDelayed(runnable, 500);
                    }
                });

                // Run performs the first check at once on the calling thread. The zero-delay post
                // then queues another tick on the handler's thread, which keeps rescheduling
                // itself every 500 ms until the check passes.
                runnable.Run();
                handler.PostDelayed(runnable, 0);

            }
            catch (Exception e)
            {
                // Failures are only written to the console and the caller gets no signal, so a
                // missing CurrentActivity leaves no poll running.
                System.Console.WriteLine("Exception BlockApplication : " + e.Message);
            }
        }

        public void RequestUsagePermession()
        {
            try
            {
                // This action opens the general usage-access list with no package URI, so the user
                // has to find the app there. The poll below works like the overlay one but checks
                // usage access.
                Intent intent = new Intent(Android.Provider.Settings.ActionUsageAccessSettings);
                MainActivity.CurrentActivity.StartActivityForResult(intent, REQUEST_CODE_USAGEDATA);

                handler.RemoveCallbacks(runnable);
                runnable = new Java.Lang.Runnable(() =>
                {
                    if (CheckPermissionServices.checkUsageDataPermission())
                    {

                        Intent startMain = new Intent(context, typeof(MainActivity));
                        startMain.AddFlags(ActivityFlags.NewTask | ActivityFlags.ClearTop);
                        context.StartActivity(startMain);
                        handler.RemoveCallbacks(runnable);

                    }
                    else
                    {
                        handler.PostDelayed(runnable, 500);
                    }
                });

                runnable.Run();
                handler.PostDelayed(runnable, 0);


            }
            catch (Exception e)
            {
                System.Console.WriteLine("Exception BlockApplication : " + e.Message);
            }
        }

        public void RequestDeviceAdminPermission()
        {
            try
            {

                var mDPM = (Android.App.Admin.DevicePolicyManager)context.GetSystemService(Context.DevicePolicyService);
                // The admin is identified by this ComponentName. It must match the one used by
                // checkDeviceAdminPermission and DisableDeviceAdminPermission, or the grant would
                // never be detected or removed.
                var adminActivity = new ComponentName(context, Java.Lang.Class.FromType(typeof(DeviceAdmin)));

                Intent intent = new Intent(Android.App.Admin.DevicePolicyManager.ActionAddDeviceAdmin);
                intent.PutExtra(Android.App.Admin.DevicePolicyManager.ExtraDeviceAdmin, adminActivity);
                // The explanation text is shown on the system's admin activation screen.
                intent.PutExtra(Android.App.Admin.DevicePolicyManager.ExtraAddExplanation, "Device administrator");

                MainActivity.CurrentActivity.StartActivityForResult(intent, REQUEST_CODE_DEVICEADMIN);

                handler.RemoveCallbacks(runnable);
                runnable = new Java.Lang.Runnable(() =>
                {
                    if (CheckPermissionServices.checkDeviceAdminPermission())
                    {

                        Intent startMain = new Intent(context, typeof(MainActivity));
                        startMain.AddFlags(ActivityFlags.NewTask | ActivityFlags.ClearTop);
                        context.StartActivity(startMain);
                        handler.RemoveCallbacks(runnable);

                    }
                    else
                    {
                        handler.PostDelayed(runnable, 500);
                    }
                });

                runnable.Run();
                handler.PostDelayed(runnable, 0);


            }
            catch (Exception e)
            {
                System.Console.WriteLine("Exception BlockApplication : " + e.Message);
            }
        }

        public void DisableDeviceAdminPermission()
        {
            try
            {
                var mDPM = (Android.App.Admin.DevicePolicyManager)context.GetSystemService(Context.DevicePolicyService);
                var adminActivity = new ComponentName(context, Java.Lang.Class.FromType(typeof(DeviceAdmin)));

                // Removal is keyed by the same ComponentName as the request. Any exception from
                // the policy manager is caught and logged.
                mDPM.RemoveActiveAdmin(adminActivity);

             
            }
            catch (Exception e )
            {
                System.Console.WriteLine("Exception BlockApplication : " + e.Message);
            }
        }

        public void RequestAccessibilityPermission()
        {
            try
            {
                // The poll ends once AccessibilityUninstallService appears among the enabled
                // accessibility services.
                Intent intent = new Intent(Android.Provider.Settings.ActionAccessibilitySettings);
                MainActivity.CurrentActivity.StartActivityForResult(intent, REQUEST_CODE_ACCESSIBILITY);

                handler.RemoveCallbacks(runnable);
                runnable = new Java.Lang.Runnable(() =>
                {
                    if (CheckPermissionServices.checkAccessibilityPermission())
                    {

                        Intent startMain = new Intent(context, typeof(MainActivity));
                        startMain.AddFlags(ActivityFlags.NewTask | ActivityFlags.ClearTop);
                        context.StartActivity(startMain);
                        handler.RemoveCallbacks(runnable);

                    }
                    else
                    {
                        handler.PostDelayed(runnable, 500);
                    }
                });

                runnable.Run();
                handler.PostDelayed(runnable, 0);

            }
            catch (Exception e)
            {
                System.Console.WriteLine("Exception BlockApplication : " + e.Message);
            }
        }

        public void RequestRunningBackgroundPermession()
        {
            try
            {
                // The brand is compared case-insensitively. On a match, a vendor permission editor
                // opens with this package passed as an extra. On any other brand the method does
                // nothing, and it starts no poll.
                if(string.Equals(Android.OS.Build.Brand, "xiaomi", StringComparison.OrdinalIgnoreCase))
                {
                    Intent intent = new Intent("miui.intent.action.APP_PERM_EDITOR");
                    intent.SetClassName("com.miui.securitycenter", "com.miui.permcenter.permissions.PermissionsEditorActivity");
                    intent.PutExtra("extra_pkgname", context.PackageName);
                    MainActivity.CurrentActivity.StartActivityForResult(intent, REQUEST_CODE_RUNNINGBACKGROUND);

                }


   
            }
            catch (Exception e)
            {
                System.Console.WriteLine("Exception BlockApplication : " + e.Message);
            }
        }

        public void RequestBatteryPermession()
        {

            // These are vendor screens for auto-start or battery management, tried in array order.
            // Most devices resolve at most a few of them.
            Intent[] POWERMANAGER_INTENTS = {
                new Intent().SetComponent(new ComponentName("com.miui.securitycenter", "com.miui.permcenter.autostart.AutoStartManagementActivity")),
                new Intent().SetComponent(new ComponentName("com.letv.android.letvsafe", "com.letv.android.letvsafe.AutobootManageActivity")),
                new Intent().SetComponent(new ComponentName("com.huawei.systemmanager", "com.huawei.systemmanager.startupmgr.ui.StartupNormalAppListActivity")),
                new Intent().SetComponent(new ComponentName("com.huawei.systemmanager", "com.huawei.systemmanager.optimize.process.ProtectActivity")),
                new Intent().SetComponent(new ComponentName("com.huawei.systemmanager", "com.huawei.systemmanager.appcontrol.activity.StartupAppControlActivity")),
                new Intent().SetComponent(new ComponentName("com.coloros.safecenter", "com.coloros.safecenter.permission.startup.StartupAppListActivity")),
                new Intent().SetComponent(new ComponentName("com.coloros.safecenter", "com.coloros.safecenter.startupapp.StartupAppListActivity")),
                new Intent().SetComponent(new ComponentName("com.oppo.safe", "com.oppo.safe.permission.startup.StartupAppListActivity")),
                new Intent().SetComponent(new ComponentName("com.iqoo.secure", "com.iqoo.secure.ui.phoneoptimize.AddWhiteListActivity")),
                new Intent().SetComponent(new ComponentName("com.iqoo.secure", "com.iqoo.secure.ui.phoneoptimize.BgStartUpManager")),
                new Intent().SetComponent(new ComponentName("com.vivo.permissionmanager", "com.vivo.permissionmanager.activity.BgStartUpManagerActivity")),
                new Intent().SetComponent(new ComponentName("com.samsung.android.lool", "com.samsung.android.sm.battery.ui.BatteryActivity")),
                new Intent().SetComponent(new ComponentName("com.samsung.android.lool", "com.samsung.android.sm.ui.battery.BatteryActivity")),
                new Intent().SetComponent(new ComponentName("com.htc.pitroad", "com.htc.pitroad.landingpage.activity.LandingPageActivity")),
                new Intent().SetComponent(new ComponentName("com.asus.mobilemanager", "com.asus.mobilemanager.MainActivity")),
                new Intent().SetComponent(new ComponentName("com.transsion.phonemanager", "com.itel.autobootmanager.activity.AutoBootMgrActivity"))
            };

            // The first intent whose activity resolves is started, and break stops after it so
            // only one screen opens. If starting throws, the loop moves on to the next candidate.
            // If none resolve, nothing happens and no error is reported. The resolve call sits
            // outside any try.
            foreach (var intent in POWERMANAGER_INTENTS)
            {
                if (context.PackageManager.ResolveActivity(intent, Android.Content.PM.PackageInfoFlags.MatchDefaultOnly) != null)
                {
                    try
                    {
                        MainActivity.CurrentActivity.StartActivityForResult(intent, REQUEST_CODE_BATTERYOPTIMIZATION);
                    }
                    catch (Exception x)
                    {
                        continue;
                    }
                    break;

                }
            }
        }

        public bool CheckAllPermessions()
        {
            // All four flags are stored even when the result is false, so the shared settings
            // record each grant on its own. Background and battery checks are not part of the
            // result.
            Utils.Settings._PermessionOverlayKey = CheckPermissionServices.checkOverlayPermission();
            Utils.Settings._PermessionUsageData = CheckPermissionServices.checkUsageDataPermission();
            Utils.Settings._PermessionAccessibilityKey = CheckPermissionServices.checkAccessibilityPermission();
            Utils.Settings._PermessionDeviceAdmin = CheckPermissionServices.checkDeviceAdminPermission();

            return Utils.Settings._PermessionOverlayKey && Utils.Settings._PermessionUsageData && Utils.Settings._PermessionAccessibilityKey && Utils.Settings._PermessionDeviceAdmin;
        }

        /// <summary>
        /// Starts the foreground BackgroundService (from API 26 on a background start must be a
        /// foreground one) and asks the accessibility service to apply its event settings.
        /// </summary>
        public void ActionServiceStart()
        {
            try
            {
                Intent intent = new Intent(context, typeof(BackgroundService));
                if (((int)Android.OS.Build.VERSION.SdkInt) >= 26)
                    context.StartForegroundService(intent);
                else
                    context.StartService(intent);
                // The message is sent only if starting the service did not throw. Subscribers are
                // matched on the "Accessibility" key with sender type string.
                Xamarin.Forms.MessagingCenter.Send<string>("BlockApplications", "Accessibility");
            }
            catch (Exception e)
            {
                System.Console.WriteLine("Exception BlockApplication : " + e.Message);
            }
        }

        public void StopServiceRunning()
        {
            try
            {
                // StopService on a service that is not running does nothing.
                context.StopService(new Intent(context, typeof(BackgroundService)));
            }
            catch (Exception e)
            {
                System.Console.WriteLine("Exception BlockApplication : " + e.Message);
            }
        }

        public void DeletePackage()
        {

            // ActionDelete with a package URI opens the system uninstall confirmation for that
            // fixed package. NewTask is required because context is the application context.
            Intent intent = new Intent(Intent.ActionDelete);
            intent.SetData(Android.Net.Uri.Parse("package:com.galletec"));
            intent.SetFlags(ActivityFlags.NewTask);
            context.StartActivity(intent);
        }

     

        public bool CheckUsageData()
        {
            try
            {
                // The query covers the zero-length window from time to time and its result is not
                // read. The method reports true whenever the query call itself does not throw, and
                // false on any exception.
                Android.App.Usage.UsageStatsManager usm = (Android.App.Usage.UsageStatsManager)context.GetSystemService("usagestats");
                long time = Java.Lang.JavaSystem.CurrentTimeMillis();
                var mStatsList = usm.QueryUsageStats(Android.App.Usage.UsageStatsInterval.Daily, time, time);

                return true;
            }
            catch (Exception e)
            {
                return false;
            }
        }

        public bool IsXiaomi()
        {
            // This is the same case-insensitive brand test as in
            // RequestRunningBackgroundPermession.
            return string.Equals(Android.OS.Build.Brand, "xiaomi", StringComparison.OrdinalIgnoreCase);
        }

        public string GetDeviceName()
        {
            // ToLower uses the current culture's casing rules.
            return Android.OS.Build.Brand.ToLower();

        }

    }

    /// <summary>
    /// Because of SingleInstance launch mode, this activity lives alone in its own task.
    /// </summary>
    [Activity(MainLauncher = false, Label = "Galletec Uninstall disable", LaunchMode = Android.Content.PM.LaunchMode.SingleInstance, Theme = "@style/Theme.AppCompat.Light.NoActionBar.FullScreen", Icon = "@mipmap/icon")]
    public class BlockUninstallActivity : Activity
    {

        ImageButton homeBtn;
        ImageButton closeBtn;
        Button doneBtn;
        Button deleteBtn;

        TextView numbertextview;
        protected override void OnCreate(Android.OS.Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            RequestWindowFeature(WindowFeatures.NoTitle);
            Window.SetFlags(Android.Views.WindowManagerFlags.Fullscreen, Android.Views.WindowManagerFlags.Fullscreen);
            SetContentView(Resource.Layout.pindialogcodeprotection);

            // The IDs come from the pindialogcodeprotection layout. A missing ID gives null, and
            // the click wiring below then throws.
            doneBtn = FindViewById<Button>(Resource.Id.donepin_btn);
            deleteBtn = FindViewById<Button>(Resource.Id.deletepin_btn);

            homeBtn = FindViewById<ImageButton>(Resource.Id.home_btn);
            closeBtn = FindViewById<ImageButton>(Resource.Id.closepinbtn);

            doneBtn.Click += delegate
            {
                DoneClicked();
            };
            deleteBtn.Click += delegate
            {
                DeleteClicked();
            };
            homeBtn.Click += delegate
            {
                GoHomeClicked();
            };
            closeBtn.Click += delegate
            {
                ClosePinClicked();
            };


            // This view holds the typed digits: ClickNumber appends to it and DeleteClicked trims
            // it.
            numbertextview = FindViewById<TextView>(Resource.Id.card_numbertextview);


        }

        void ClosePinClicked()
        {
            // Sends the user to the home screen and closes the PIN screen.
            Intent startMain = new Intent(Intent.ActionMain);
            startMain.AddCategory(Intent.CategoryHome);
            startMain.SetFlags(ActivityFlags.NewTask);
            this.StartActivity(startMain);
            this.Finish();
        }

        void GoHomeClicked()
        {
            // Starts MainActivity without finishing this screen, so the screen stays in its own
            // task.
            var intent = new Intent(this, typeof(MainActivity));
            this.StartActivity(intent);
        }

        void DoneClicked()
        {

            Context context = Android.App.Application.Context;

            // This is an exact string comparison with the stored parent PIN. On a match the screen
            // finishes and _StopBlockUninstall is set before the admin is removed, and only then
            // does the uninstall dialog open.
            if (numbertextview.Text == Utils.Settings._PinCodeParent)
            {
                this.Finish();
                Utils.Settings._StopBlockUninstall = true;

                var mDPM = (Android.App.Admin.DevicePolicyManager)context.GetSystemService(Context.DevicePolicyService);
                var adminActivity = new ComponentName(context, Java.Lang.Class.FromType(typeof(DeviceAdmin)));
                mDPM.RemoveActiveAdmin(adminActivity);

                Intent intent = new Intent(Intent.ActionDelete);
                intent.SetData(Android.Net.Uri.Parse("package:com.galletec"));
                intent.SetFlags(ActivityFlags.NewTask);
                context.StartActivity(intent);
            }
            else
            {
                // A wrong PIN shows a short toast and leaves the typed digits in place.
                Toast.MakeText(context, "Le pin est invalide", ToastLength.Short).Show();
            }

        }

        void DeleteClicked()
        {
            string value = numbertextview.Text;
            if (numbertextview.Length() > 0)
            {
                // Drops the last character; typing "123" gives "12". The length guard keeps Remove
                // from getting −1 on empty text, which would throw.
                numbertextview.Text = numbertextview.Text.Remove(numbertextview.Text.Length - 1);
            }
        }

        /// <summary>
        /// Export exposes the method to Java under this name, so layout buttons can call it by name
        /// from onClick. Each button's Tag carries its digit.
        /// </summary>
        [Java.Interop.Export("ClickNumber")]
        public void ClickNumber(View view)
        {
            Button b = (Button)view;
            string buttonText = view.Tag.ToString();

            // Input is capped at four characters. After "1234", a fifth press is ignored.
            if (numbertextview.Length() < 4)
            {
                numbertextview.Text += buttonText;
            }
        }

        /// <summary>
        /// In a single-instance task this activity is the root, so Back is normally ignored here.
        /// </summary>
        public override void OnBackPressed()
        {
            // disable going back to the MainActivity
            if (!IsTaskRoot)
                this.Finish();
        }
    }

    /// <summary>
    /// SingleTop reuses the instance when it is launched again while already on top.
    /// </summary>
    [Activity(MainLauncher = false, Label = "DalroTia", LaunchMode = Android.Content.PM.LaunchMode.SingleTop, Theme = "@style/Theme.AppCompat.Light.NoActionBar.FullScreen", Icon = "@mipmap/icon")]
    [MetaData("android.support.PARENT_ACTIVITY", Value = "com.galletec.MainActivity")]
    public class BlockSettingsActivity : Activity
    {

        ImageButton homeBtn;
        ImageButton closeBtn;
        Button doneBtn;
        Button deleteBtn;

        TextView numbertextview;

        Intent startMain;
        protected override void OnCreate(Android.OS.Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            RequestWindowFeature(WindowFeatures.NoTitle);
            Window.SetFlags(Android.Views.WindowManagerFlags.Fullscreen, Android.Views.WindowManagerFlags.Fullscreen);
            SetContentView(Resource.Layout.passwordDialog);

            // The home intent is built once here and reused by ReturnClick.
            startMain = new Intent(Intent.ActionMain);
            startMain.AddCategory(Intent.CategoryHome);
            startMain.SetFlags(ActivityFlags.NewTask);

            Button mainbtn = FindViewById<Button>(Resource.Id.return_text);
            Button apply_btn = FindViewById<Button>(Resource.Id.apply_btn);
            TextView galletec_text = FindViewById<TextView>(Resource.Id.galletec_text2);


            mainbtn.Click += delegate
            {
                ReturnClick();
            };
            galletec_text.Click += delegate
            {
                GoGalletec_Click();
            };
            apply_btn.Click += delegate
            {
                DoneClick();
            };

            //auto pass next
            EditText eds1 = FindViewById<EditText>(Resource.Id.codeDigit_1);
            EditText eds2 = FindViewById<EditText>(Resource.Id.codeDigit_2);
            EditText eds3 = FindViewById<EditText>(Resource.Id.codeDigit_3);
            EditText eds4 = FindViewById<EditText>(Resource.Id.codeDigit_4);

            // Each box that receives a digit clears the next box and moves focus to it. The fourth
            // box has no handler, so after the last digit the user taps apply.
            eds1.AfterTextChanged += delegate (object s, Android.Text.AfterTextChangedEventArgs e)
            {
                if (eds1.Text.Length > 0)
                {
                    eds1.ClearFocus();
                    eds2.Text = string.Empty;
                    eds2.RequestFocus();
                }
            };

            eds2.AfterTextChanged += delegate (object s, Android.Text.AfterTextChangedEventArgs e)
                   {
                       if (eds2.Text.Length > 0)
                       {
                           eds2.ClearFocus();
                           eds3.Text = string.Empty;
                           eds3.RequestFocus();
                       }
                   };


            eds3.AfterTextChanged += delegate (object s, Android.Text.AfterTextChangedEventArgs e)
                  {
                      if (eds3.Text.Length > 0)
                      {
                          eds3.ClearFocus();
                          eds4.Text = string.Empty;
                          eds4.RequestFocus();
                      }
                  };


        }

        void ReturnClick()
        {
            this.StartActivity(startMain);
            this.Finish();
        }

        void GoGalletec_Click()
        {
            var intent = new Intent(this, typeof(MainActivity));
            intent.AddFlags(ActivityFlags.NewTask | ActivityFlags.ClearTop);
            this.StartActivity(intent);
        }

        void DoneClick()
        {
            EditText eds1 = FindViewById<EditText>(Resource.Id.codeDigit_1);
            EditText eds2 = FindViewById<EditText>(Resource.Id.codeDigit_2);
            EditText eds3 = FindViewById<EditText>(Resource.Id.codeDigit_3);
            EditText eds4 = FindViewById<EditText>(Resource.Id.codeDigit_4);
            TextView invalidcodetxt = FindViewById<TextView>(Resource.Id.invalidcodetxt);

         
            // The four boxes are joined and compared ordinally. Boxes holding 1, 2, 3 and 4 give
            // "1234".
            if ((eds1.Text + eds2.Text + eds3.Text + eds4.Text).Equals(Utils.Settings._PinCodeParent))
            {
                // Setting access opens, then FinishAffinity closes this activity and the ones
                // below it in the task that share its affinity.
                Utils.Settings._CanAccessSetting = true;
                invalidcodetxt.Text = string.Empty;
                this.FinishAffinity();

                // This handler runs on the main thread and still fires after the activity has
                // finished. It closes access again after 60 000 ms, which is one minute.
                var handler = new Android.OS.Handler();
                handler.PostDelayed(() =>
                {
                    Utils.Settings._CanAccessSetting = false;
                }, 60000);

            }
            else
            {
                invalidcodetxt.Text = "Incorrect Pin Code";
            }

            // The boxes are cleared after either outcome. Emptying them does not trigger the
            // auto-advance handlers, because their text length becomes 0.
            eds1.Text = string.Empty;
            eds2.Text = string.Empty;
            eds3.Text = string.Empty;
            eds4.Text = string.Empty;

        }

        void ClosePinClicked()
        {
            Intent startMain = new Intent(Intent.ActionMain);
            startMain.AddCategory(Intent.CategoryHome);
            startMain.SetFlags(ActivityFlags.NewTask);
            this.StartActivity(startMain);
            this.Finish();
        }

        void GoHomeClicked()
        {
            var intent = new Intent(this, typeof(MainActivity));
            this.StartActivity(intent);
        }

        void DoneClicked()
        {

            Context context = Android.App.Application.Context;

            if (numbertextview.Text == Utils.Settings._PinCodeParent)
            {
                FinishAffinity();
            }
            else
            {
                Toast.MakeText(context, "Le pin est invalide", ToastLength.Short).Show();
            }

        }

        void DeleteClicked()
        {
            string value = numbertextview.Text;
            if (numbertextview.Length() > 0)
            {
                numbertextview.Text = numbertextview.Text.Remove(numbertextview.Text.Length - 1);
            }
        }

        [Java.Interop.Export("ClickNumber")]
        public void ClickNumber(View view)
        {
            string buttonText = view.Tag.ToString();

            if (numbertextview.Length() < 4)
            {
                numbertextview.Text += buttonText;
            }
        }

        /// <summary>
        /// Under SingleTop this activity may sit above others. It finishes only when it is not the
        /// task root, and is otherwise kept on screen.
        /// </summary>
        public override void OnBackPressed()
        {
            // disable going back to the MainActivity
            if (!IsTaskRoot)
                this.Finish();
        }
    }

}
