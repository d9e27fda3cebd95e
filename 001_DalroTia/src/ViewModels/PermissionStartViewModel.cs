/*
 * Prepares the permission setup screen. On construction it starts GetInfo on a background task,
 * which resets two permission flags in Settings, loads the device manufacturer's Android
 * permission configuration into StaticList.AndroidPermissions and then enables the start button.
 * StartConfigCommand opens PermissionsPage only after that load has finished, whatever its
 * outcome.
 */
using DalroTia.Defines;
using DalroTia.Interfaces;
using DalroTia.Models;
using DalroTia.Utils;
using DalroTia.Views;
using System;
using System.Collections.Generic;
using System.Net;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace DalroTia.ViewModels
{
    public class PermissionStartViewModel : BaseViewModel
    {
        #region Properties 
        private readonly IStaticDataServices staticDataServices;
        private bool isEnabledBtn;
        public bool IsEnabledBtn
        {
            get { return isEnabledBtn; }
            set
            {
                isEnabledBtn = value;
                OnPropertyChanged("IsEnabledBtn");
            }
        }

        #endregion

        #region Buttons Clicked - navigation
        public ICommand StartConfigCommand => new Command<object>(StartConfigAsync);
        #endregion

        public PermissionStartViewModel(IStaticDataServices staticDataServices)
        {
            this.staticDataServices = staticDataServices;
            Task.Run(async () =>
            {
                await GetInfo();
            });
        }
        /// <summary>
        /// The manufacturer name is lowercased before Enum.TryParse, which is case-sensitive in
        /// this overload, so it matches only lowercase enum names. An unknown manufacturer skips
        /// the request and the xiaomi check but still enables the button. Example: "Xiaomi" on
        /// Android 10 parses to xiaomi, Major is 10, and the background flag is set false.
        /// </summary>
        async Task GetInfo()
        {
            Settings._PermessionRunningBackground = true;
            Settings._PermessionBatteryOptimization = true;

            if (Enum.TryParse(DeviceInfo.Manufacturer.ToLower(), out AndroidPhoneEnum deviceEnum))
            {
                try
                {
                    var response = await staticDataServices.GetAndroidPermissionConfig((int)deviceEnum);
                    if (response.StatusCode == HttpStatusCode.OK)
                    {
                        var permisson = response.MyObject as List<AndroidPermission>;
                        // A null or empty list leaves any earlier StaticList.AndroidPermissions in
                        // place.
                        if (permisson != null)
                        {
                            if (permisson.Count > 0)
                            {
                                StaticList.AndroidPermissions = permisson;
                            }
                        }
                    }
                }
                catch (Exception)
                {
                    // A failed request only shows a toast; the flow continues to the device check
                    // and still enables the button.
                    App.ShowCustomToast("Un problème est survenu, merci de réessayer", Color.White, Color.Red);
                }

                if (deviceEnum == AndroidPhoneEnum.xiaomi)
                {
                    if (DeviceInfo.Version.Major <= 10)
                    {
                        Settings._PermessionRunningBackground = false;
                    }
                }
            }
            IsEnabledBtn = true;


        }

        private async void StartConfigAsync(object obj)
        {
            if (IsEnabledBtn)
            {
                await App.NavigateToPageWithLoading(new PermissionsPage());
            }
        }
    }
}
