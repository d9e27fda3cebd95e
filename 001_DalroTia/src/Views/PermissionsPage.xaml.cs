using System;
using System.Collections.Generic;
using DalroTia.Interfaces;
using DalroTia.Utils;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DalroTia.Views
{
    /// <summary>
    /// Shows the permission steps one after another, skipping those already granted, and ends on
    /// PermissionFinishPage once CheckAllPermessions is true. A step counts as granted when its
    /// Settings flag is true; the first four flags are refreshed by CheckAllPermessions, and their
    /// steps stay on screen until granted; the last two are set by PermissionStartViewModel
    /// (false = the device needs that step).
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PermissionsPage : ContentPage
    {
        private readonly List<(Func<View> Create, Func<bool> IsGranted)> steps = new List<(Func<View>, Func<bool>)>
        {
            (() => new OverlayPermissionPage(), () => Settings._PermessionOverlayKey),
            (() => new UsageDataPermissionPage(), () => Settings._PermessionUsageData),
            (() => new AccessibilityPermissionPage(), () => Settings._PermessionAccessibilityKey),
            (() => new DeviceAdminPermissionPage(), () => Settings._PermessionDeviceAdmin),
            (() => new RunningBackgroundPermissionPage(), () => Settings._PermessionRunningBackground),
            (() => new BatteryOptimizationPermissionPage(), () => Settings._PermessionBatteryOptimization),
        };
        private int stepIndex = -1;

        public PermissionsPage()
        {
            InitializeComponent();
            NextStep();
            // With every step granted already, the first one is shown so the page is not empty.
            if (stepIndex == steps.Count)
            {
                stepIndex = 0;
                StepView.Content = steps[0].Create();
            }
        }

        /// <summary>
        /// Moves to the next step still missing; returns false when none is left.
        /// </summary>
        private bool NextStep()
        {
            DependencyService.Get<IBlockApplications>().CheckAllPermessions();
            do
            {
                stepIndex++;
            }
            while (stepIndex < steps.Count && steps[stepIndex].IsGranted());

            if (stepIndex >= steps.Count)
            {
                stepIndex = steps.Count;
                return false;
            }
            StepView.Content = steps[stepIndex].Create();
            return true;
        }

        async void Next_Clicked(object sender, EventArgs e)
        {
            bool allGranted = DependencyService.Get<IBlockApplications>().CheckAllPermessions();
            if (stepIndex < 4 && !steps[stepIndex].IsGranted())
                return;
            if (!NextStep() && allGranted)
            {
                await App.NavigateToPageWithLoading(new PermissionFinishPage());
            }
        }
    }
}
