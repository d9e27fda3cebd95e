/*
 * View model with a parameterless constructor that sets nothing; it defines no commands or
 * bindable properties of its own beyond those of BaseViewModel.
 */
using DalroTia.Defines;
using DalroTia.Interfaces;
using DalroTia.Models;
using DalroTia.RestClients;
using DalroTia.Services;
using DalroTia.Utils;
using DalroTia.Views;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace DalroTia.ViewModels
{
    public class PermissionViewModel : BaseViewModel
    {
        #region Properties 
        private readonly IStaticDataServices staticDataServices;

        #endregion
        public PermissionViewModel()
        {
        }
    }
}
