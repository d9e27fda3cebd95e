/*
 * Static probes that each read the current system state through the application context, with no
 * caching. BlockApplications calls them while polling and when copying the flags into
 * Utils.Settings.
 */
using System;
using System.Text;
using DalroTia.Interfaces;
using Android.Provider;
using Android.Content;
using Xamarin.Essentials;
using Android.App;

namespace DalroTia.Droid
{
    public static class CheckPermissionServices
    {
        public static bool checkOverlayPermission()
        {
            return Settings.CanDrawOverlays(Android.App.Application.Context);
        }

        public static bool checkUsageDataPermission()
        {
            Context context = Android.App.Application.Context;

            try {


                if ((int)Android.OS.Build.VERSION.SdkInt < 21) return false;

                // usage stats is available from api levels 21 onwards
                Android.App.AppOpsManager appOpsManager = (Android.App.AppOpsManager)context.GetSystemService(Context.AppOpsService);
                if (appOpsManager == null) return false;

                // CheckOpNoThrow returns the mode instead of throwing. Every mode other than
                // Allowed counts as denied, including Default.
                Android.App.AppOpsManagerMode appOpsMode = appOpsManager.CheckOpNoThrow("android:get_usage_stats", Android.OS.Process.MyUid(), context.PackageName);
                if (appOpsMode != Android.App.AppOpsManagerMode.Allowed) return false;
         
                long time = Java.Lang.JavaSystem.CurrentTimeMillis();

                Android.App.Usage.UsageStatsManager usm = (Android.App.Usage.UsageStatsManager)context.GetSystemService("usagestats");
                // The window is 1000 × 100 = 100 000 ms, so the last 100 seconds. Even with the op
                // allowed, the method returns false if no usage was recorded in that span.
                var mStatsList = usm.QueryUsageStats(Android.App.Usage.UsageStatsInterval.Daily, time - (1000 * 100), time);
                return (mStatsList != null && mStatsList.Count != 0);


            }
            catch (Exception e)
            {
                // Any exception from the services or the query also counts as not granted.
                return false;
            }

           
        }

        public static bool checkAccessibilityPermission()
        {
            Context context = global::Android.App.Application.Context;

            ComponentName actualComponentName = new ComponentName(context,
     Java.Lang.Class.FromType(typeof(AccessibilityUninstallService)));

            // The setting is a colon-separated list of flattened component names. It is null when
            // no service is enabled.
            string enabledServicesSetting = Settings.Secure.GetString(context.ContentResolver, Settings.Secure.EnabledAccessibilityServices);
            if (enabledServicesSetting == null)
                return false;

            Android.Text.TextUtils.SimpleStringSplitter colonSplitter = new Android.Text.TextUtils.SimpleStringSplitter(':');
            colonSplitter.SetString(enabledServicesSetting);

            while (colonSplitter.HasNext)
            {
                string componentNameString = colonSplitter.Next();
                // UnflattenFromString returns null for a malformed entry, and that entry is
                // skipped. Equals compares both package and class name.
                ComponentName enabledService = ComponentName.UnflattenFromString(componentNameString);

                if (enabledService != null && enabledService.Equals(actualComponentName))
                    return true;
            }
            return false;
        }

        public static bool checkDeviceAdminPermission()
        {
            Context context = global::Android.App.Application.Context;

            var mDPM = (Android.App.Admin.DevicePolicyManager)context.GetSystemService(Context.DevicePolicyService);
            var adminActivity = new ComponentName(context, Java.Lang.Class.FromType(typeof(DeviceAdmin)));

            // This becomes true once the user has activated the DeviceAdmin receiver and false
            // after it is removed.
            return mDPM.IsAdminActive(adminActivity);
        }

        public static bool checkBatteryOptimizationPermission()
        {
            Context context = global::Android.App.Application.Context;
            Android.OS.PowerManager powerManager = (Android.OS.PowerManager)context.GetSystemService(Context.PowerService);


            // Reports whether battery saver is currently on, read directly from the power manager.
            return powerManager.IsPowerSaveMode;
        }




    }
}
