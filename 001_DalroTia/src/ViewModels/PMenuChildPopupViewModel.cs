/*
 * Exposes the child last picked elsewhere. It is read once from StaticList.ChildItemClicked at
 * construction, so later picks do not update this popup.
 */
using DalroTia.Models;
using DalroTia.Utils;

namespace DalroTia.ViewModels
{
    public class PMenuChildPopupViewModel : BaseViewModel
    {
        ChildParent child;
        public ChildParent Child
        {
            get { return child; }
            set
            {
                child = value;
                OnPropertyChanged("Child");
            }
        }

        public PMenuChildPopupViewModel()
        {
            Child = StaticList.ChildItemClicked;
        }
    }
}
