using DalroTia.Utils;
using System.Windows.Input;
using Xamarin.Forms;

namespace DalroTia.ViewModels
{
    /// <summary>
    /// Hosts the "Déjà membre" (0) and "Nouveau membre" (1) tabs. The Facebook and Google buttons
    /// log in on the first tab and sign up on the second.
    /// </summary>
    public class PCreateLoginAccountViewModel : BaseViewModel
    {
        private readonly PLoginViewModel loginViewModel;
        private readonly PRegistrationViewModel registrationViewModel;
        int selectedViewModelIndex;

        public int SelectedViewModelIndex
        {
            get => selectedViewModelIndex;
            set
            {
                selectedViewModelIndex = value;
                OnPropertyChanged(nameof(SelectedViewModelIndex));
            }
        }

        public ICommand LoginFacebook => new Command(() =>
            (SelectedViewModelIndex == 0 ? loginViewModel.LoginFacebook : registrationViewModel.RegistrationFacebook).Execute(null));

        public ICommand LoginGmail => new Command(() =>
            (SelectedViewModelIndex == 0 ? loginViewModel.LoginGmail : registrationViewModel.RegistrationGmail).Execute(null));

        public PCreateLoginAccountViewModel(PLoginViewModel loginViewModel, PRegistrationViewModel registrationViewModel)
        {
            this.loginViewModel = loginViewModel;
            this.registrationViewModel = registrationViewModel;
        }
    }
}
