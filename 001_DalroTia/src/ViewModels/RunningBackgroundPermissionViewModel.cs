/*
 * Shows the Android permission entries whose IdPermission is 0, taken from the shared StaticList
 * and sorted by Photo. When the shared list is null or empty, the collection stays empty and
 * IsVisibleStandard is set true; otherwise it is false.
 */
using DalroTia.Models;
using DalroTia.Utils;
using System.Collections.ObjectModel;
using System.Linq;

namespace DalroTia.ViewModels
{
    public class RunningBackgroundPermissionViewModel : BaseViewModel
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

        public RunningBackgroundPermissionViewModel()
        {
            // The test is on the whole shared list, so if no entry has IdPermission 0 the
            // collection ends up empty while IsVisibleStandard is still false.
            if (StaticList.AndroidPermissions != null && StaticList.AndroidPermissions.Count > 0)
            {
                // Runs once, in the constructor; later changes to StaticList.AndroidPermissions
                // are not picked up.
                var Permissions = StaticList.AndroidPermissions.Where(x => x.IdPermission == 0).OrderBy(x => x.Photo);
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
