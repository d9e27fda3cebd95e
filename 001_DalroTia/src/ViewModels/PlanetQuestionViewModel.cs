/*
 * Backs a popup that shows a SubjectPlanetInfo. The constructor copies it from
 * StaticList.subjectPlanetInfo on a background task, and the property stays null when nothing is
 * stored there. The close command closes the popup.
 */
using System.Threading.Tasks;
using System.Windows.Input;
using DalroTia.Interfaces;
using DalroTia.Models;
using DalroTia.RestClients;
using DalroTia.Utils;
using DalroTia.Views;
using Xamarin.Forms;

namespace DalroTia.ViewModels
{
    public class PlanetQuestionViewModel : BaseViewModel
    {
        //Command
        public ICommand ClosePopUp => new Command(ClosePopUpasync);

        public SubjectPlanetInfo _SubjectPlanetInfo;
        public SubjectPlanetInfo SubjectPlanetInfo
        {
            get => _SubjectPlanetInfo;
            set
            {
                _SubjectPlanetInfo = value;
                OnPropertyChanged(nameof(SubjectPlanetInfo));
            }
        }
        public PlanetQuestionViewModel()
        {
            Task.Run(() => GetInfo());
        }
        private async void GetInfo()
        {
            if (StaticList.subjectPlanetInfo != null)
            {
                SubjectPlanetInfo = StaticList.subjectPlanetInfo;
            }
        }

        private void ClosePopUpasync(object obj)
        {
            // base. is needed here because this class's ClosePopUp command property hides the
            // inherited method of the same name.
            base.ClosePopUp();
        }
    }
}
