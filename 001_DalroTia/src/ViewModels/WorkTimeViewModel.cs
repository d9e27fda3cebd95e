/*
 * Adds no state or behaviour beyond what BaseViewModel provides.
 */
using DalroTia.Models;
using DalroTia.Views;
using Xamarin.Forms;
using DalroTia.RestClients;
using DalroTia.Utils;
using DalroTia.Interfaces;

namespace DalroTia.ViewModels
{
    public class WorkTimeViewModel : BaseViewModel
    {
        public WorkTimeViewModel() { }
    }
}
