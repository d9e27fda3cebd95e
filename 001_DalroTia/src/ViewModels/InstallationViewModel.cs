using DalroTia.Utils;
using DalroTia.Views;
using System.Windows.Input;
using Xamarin.Forms;

namespace DalroTia.ViewModels
{
    /// <summary>
    /// Steps through the four onboarding slides; the last one ends the first launch and opens the
    /// role choice.
    /// </summary>
    public class InstallationViewModel : BaseViewModel
    {
        const int LastSlide = 3;

        private int position;
        public int Position
        {
            get { return position; }
            set
            {
                position = value;
                OnPropertyChanged("Position");
            }
        }

        public ICommand NextCommand => new Command(NextAsync);

        private async void NextAsync()
        {
            if (Position < LastSlide)
            {
                Position++;
                return;
            }
            Settings._IsFirstLaunch = false;
            await App.NavigateToRootWithLoading(new ParentChildChoicePage(), false);
        }

        public InstallationViewModel() { }
    }
}
