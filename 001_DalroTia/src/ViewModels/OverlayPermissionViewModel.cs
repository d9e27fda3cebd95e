using DalroTia.Models;
using DalroTia.Utils;
using System.Collections.ObjectModel;
using System.Linq;

namespace DalroTia.ViewModels
{
    /// <summary>
    /// Steps for the overlay permission: entries with IdPermission 1, sorted by Photo.
    /// </summary>
    public class OverlayPermissionViewModel : BaseViewModel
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

        public OverlayPermissionViewModel()
        {
            // With a null or empty shared list the standard steps are shown instead.
            if (StaticList.AndroidPermissions != null && StaticList.AndroidPermissions.Count > 0)
            {
                var Permissions = StaticList.AndroidPermissions.Where(x => x.IdPermission == 1).OrderBy(x => x.Photo);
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
