/*
 * Builds the list of Android permissions for this screen from the shared StaticList cache, keeping
 * only entries whose IdPermission is 2, ordered by Photo. IsVisibleStandard is true when the
 * filtered list comes out empty, or when the cache is null or has no items.
 */
using System.Linq;
using Xamarin.Forms;
using System.Collections.ObjectModel;
using DalroTia.Models;
using DalroTia.Utils;

namespace DalroTia.ViewModels
{
    public class AccessibilityPermissionViewModel: BaseViewModel
    {
        bool isVisibleStandard;
        public bool IsVisibleStandard { get { return isVisibleStandard; } set { isVisibleStandard = value; OnPropertyChanged("IsVisibleStandard"); } }
        ObservableCollection<AndroidPermission> androidPermissions = new ObservableCollection<AndroidPermission>();
        public ObservableCollection<AndroidPermission> AndroidPermissions { get { return androidPermissions; } set { androidPermissions = value; OnPropertyChanged("AndroidPermissions"); } }
       

        public AccessibilityPermissionViewModel()
        {
            // A null or empty cache skips filtering, so AndroidPermissions stays the empty
            // collection from its field initializer.
            if (StaticList.AndroidPermissions!=null && StaticList.AndroidPermissions.Count>0)
            {

                var SortListAndroidPermissions = StaticList.AndroidPermissions
                                                    .Where(x => x.IdPermission == 2)
                                                    .OrderBy(x => x.Photo);


                AndroidPermissions = new ObservableCollection<AndroidPermission>(SortListAndroidPermissions);
                IsVisibleStandard = AndroidPermissions.Count == 0;
            }
            else
            {
                IsVisibleStandard = true;
            }
          
        }
    }
}
