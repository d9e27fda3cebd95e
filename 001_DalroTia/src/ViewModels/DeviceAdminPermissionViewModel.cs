using DalroTia.Models;
using DalroTia.Utils;
using System.Collections.ObjectModel;
using System.Linq;

namespace DalroTia.ViewModels
{
    /// <summary>
    /// Steps for the device-admin permission: entries with IdPermission 3, sorted by Photo. The
    /// overlay page reuses it with its own IdPermission.
    /// </summary>
    public class DeviceAdminPermissionViewModel : BaseViewModel
    {
        private ObservableCollection<AndroidPermission> androidPermissions = new ObservableCollection<AndroidPermission>();
        public ObservableCollection<AndroidPermission> AndroidPermissions
        {
            get { return androidPermissions; }
            set { androidPermissions = value; OnPropertyChanged(nameof(AndroidPermissions)); }
        }

        private bool isVisibleStandard;
        public bool IsVisibleStandard
        {
            get { return isVisibleStandard; }
            set { isVisibleStandard = value; OnPropertyChanged(nameof(IsVisibleStandard)); }
        }

        public DeviceAdminPermissionViewModel() : this(3)
        {
        }

        protected DeviceAdminPermissionViewModel(int idPermission)
        {
            // With a null or empty shared list the standard steps are shown instead.
            if (StaticList.AndroidPermissions != null && StaticList.AndroidPermissions.Count > 0)
            {
                var Permissions = StaticList.AndroidPermissions.Where(x => x.IdPermission == idPermission).OrderBy(x => x.Photo);
                AndroidPermissions = new ObservableCollection<AndroidPermission>(Permissions);
                IsVisibleStandard = false;
            }
            else
            {
                IsVisibleStandard = true;
            }
        }
    }
}
