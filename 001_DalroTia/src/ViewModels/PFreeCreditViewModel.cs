/*
 * View model with no members beyond those of BaseViewModel.
 */
using DalroTia.Utils;

namespace DalroTia.ViewModels
{
    public class PFreeCreditViewModel : BaseViewModel
    {
        public PFreeCreditViewModel()
        {
        }
    }
}
