/*
 * View model that adds no members beyond BaseViewModel.
 */
using System.Runtime.CompilerServices;
using DalroTia.Utils;

namespace DalroTia.ViewModels
{
    public class BedTimeViewModel: Utils.BaseViewModel
    {
        public BedTimeViewModel() { }
    }
}
