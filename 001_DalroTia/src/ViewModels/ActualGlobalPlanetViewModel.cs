/*
 * Exposes the shared StaticList.ActualGlobalMainPlanet as a bindable MainPlanet for a popup, and
 * closes that popup through the base ClosePopUp. The constructor starts loading on a thread-pool
 * task without awaiting it, so MainPlanet may still be null right after construction and is filled
 * in later with a property-changed notification.
 */
using DalroTia.Interfaces;
using DalroTia.Models;
using DalroTia.RestClients;
using DalroTia.Utils;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace DalroTia.ViewModels
{
    public class ActualGlobalPlanetViewModel : BaseViewModel
    {
        public readonly ICBadgetServices _ICBadgetServices;

        public MainPlanet _MainPlanet;
        public MainPlanet MainPlanet
        {
            get
            {
                return _MainPlanet;
            }
            set
            {
                _MainPlanet = value;
                OnPropertyChanged("MainPlanet");
            }
        }

        public ICommand ClosePopUp
        {
            get
            {
                // Each read of ClosePopUp builds a new Command instance.
                return new Command(ClosePopUpasync);
            }
        }

        public ActualGlobalPlanetViewModel(ICBadgetServices cBadgetServices)
        {
            _ICBadgetServices = cBadgetServices;
            _ = Task.Run(() => GetInfo());
        }

        private async Task GetInfo()
        {
            try
            {
                // When the shared planet is null, MainPlanet keeps its prior value.
                if (StaticList.ActualGlobalMainPlanet != null)
                {
                    MainPlanet = StaticList.ActualGlobalMainPlanet;
                }

            }
            catch
            {
                throw;
            }           
        }

        private void ClosePopUpasync(object obj)
        {
            base.ClosePopUp();
        }
    }
}
