/*
 * Signs a parent in with email and password, or through a Google or Facebook account. All three
 * login commands feed one shared request routine. The manual command checks the two bound fields
 * first. The social commands hand a callback to a platform service and pass on the returned
 * account's email and Id. The shared routine posts the credentials. On success it stores the
 * parent id and the decoded auth credentials in Settings, then replaces the navigation root with
 * the home page; other outcomes end in a toast or nothing.
 */
using DalroTia.Interfaces;
using DalroTia.Models;
using DalroTia.RestClients;
using DalroTia.Utils;
using DalroTia.Views;
using Plugin.GoogleClient.Shared;
using System;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace DalroTia.ViewModels
{
    public class PLoginViewModel : BaseViewModel
    {
        /// <summary>
        /// Backend service that the login request is posted to, supplied by the constructor.
        /// </summary>
        readonly IParentServices parentServices;
        public string _EmailText = null;

        public string _PasswordText = null;
        public ICommand ForgotPasswordCommand => new Command(ForgotPasswordAsync);

        private async void ForgotPasswordAsync(object obj)
        {
            await NavigateToPopupPage(new PForgotPasswordPage());
        }


        public ICommand GoRegistrationPage => new Command(RegestrationPageasync);

        public ICommand LoginFacebook => new Command(LoginFacebookasync);
        public ICommand LoginGmail => new Command(LoginGmailasync);

        public ICommand LoginManuel => new Command(LoginManuelAsync);

        public string EmailText
        {
            get { return _EmailText; }
            set
            {
                _EmailText = value;
                OnPropertyChanged("EmailText");
            }
        }
        public string PasswordText
        {
            get { return _PasswordText; }
            set
            {
                _PasswordText = value;
                OnPropertyChanged("PasswordText");
            }
        }
        public PLoginViewModel(IParentServices parentServices)
        {
            this.parentServices = parentServices;
        }

        /// <summary>
        /// Posts the credentials and turns the status code into navigation or a toast. IsBusy stops
        /// a second tap from starting a parallel request: a call made while one is in flight
        /// returns at once. isManual only chooses the wording of the NoContent message. Status
        /// codes other than OK, NoContent and BadRequest show nothing.
        /// </summary>
        async Task LoginParentEPasync(string Email = null, string Password = null, bool isManual = false)
        {
            if (IsBusy)
                return;

            IsBusy = true;

            try
            {
                UserLogin userLogin = new UserLogin
                {
                    Email = Email,
                    Password = Password,
                };

                ResponseMessageObject response = await parentServices.PostUserLogin(userLogin);
                // On OK the response object is cast to ParentLoginResponse. A different type gives
                // null, and the exception that follows lands in the catch below, as does text that
                // is not valid Base64.
                if (response.StatusCode == HttpStatusCode.OK)
                {
                    ParentLoginResponse parentLoginResponse = response.MyObject as ParentLoginResponse;
                    Settings._codeIdParentKey = parentLoginResponse.ParentId;
                    // The auth user name and password arrive Base64-encoded. They are stored in
                    // Settings as decoded UTF-8 text, next to the parent id, before the page is
                    // left.
                    Settings._userNameAuth = Encoding.UTF8.GetString(Convert.FromBase64String(parentLoginResponse.AuthenticationUsername));
                    Settings._passwordAuth = Encoding.UTF8.GetString(Convert.FromBase64String(parentLoginResponse.AuthenticationPassword));
                    await App.NavigateToRootWithLoading(new PHomePage(), false);
                }
                else if (response.StatusCode == HttpStatusCode.NoContent)
                {
                    if (isManual)
                    {
                        App.ShowCustomToast("Adresse mail non valide", Color.White, Color.Red);
                    }
                    else
                    {
                        App.ShowCustomToast("Veuillez créer le compte associé sur l'onglet Nouveau Membre", Color.White, Color.Red);
                    }
                }else if(response.StatusCode == HttpStatusCode.BadRequest)
                {
                    App.ShowCustomToast("Mot de passe incorrecte", Color.White, Color.Red);
                }
            }
            catch (Exception ex)
            {
                ExceptionsMsgs.DisplayMsg(ex.Message, this.GetType().Name);
            }

            // Reached both after success and after a caught exception, so the busy flag is cleared
            // whether the request succeeded or threw.
            IsBusy = false;
        }

        async void RegestrationPageasync()
        {
            await NavigateToPageWithLoading(new PRegistrationPage());
        }

        public async void LoginFacebookasync()
        {
            // Records which provider started the sign-in in a shared static flag, then hands
            // control to the platform Facebook service. The result comes back through
            // OnLoginComplete.
            StaticList.LoginGoogleClicked = false;
            DependencyService.Get<IFacebookManager>().Login(OnLoginComplete);
        }

        public async void LoginGmailasync()
        {
            StaticList.LoginGoogleClicked = true;
            DependencyService.Get<IGoogleManager>().Login(OnLoginCompleteG);
        }
        /// <summary>
        /// Google service callback. A non-null user is logged in with its email, and its provider
        /// Id is sent as the password. Null means the platform sign-in failed. isManual stays
        /// false, so a NoContent reply asks the user to create an account.
        /// </summary>
        private async void OnLoginCompleteG(GoogleUser googleUser, string message)
        {
            if (googleUser != null)
            {
                await LoginParentEPasync(googleUser.Email, googleUser.Id);
            }
            else
            {
                App.ShowCustomToast("Échec de connexion, merci de réessayer ou créer un nouveau compte", Color.White, Color.Red);
            }
        }
        private async void OnLoginComplete(FacebookUser facebookUser, string message)
        {
            if (facebookUser != null)
            {
                await LoginParentEPasync(facebookUser.Email, facebookUser.Id);
            }
            else
            {
                App.ShowCustomToast("Échec de connexion, merci de réessayer ou créer un nouveau compte", Color.White, Color.Red);
            }
        }

        async void LoginManuelAsync()
        {
            // Both fields must be non-empty before any request is sent. This path passes isManual,
            // so a NoContent reply reports an invalid email instead.
            if (string.IsNullOrEmpty(EmailText) || string.IsNullOrEmpty(PasswordText))
            {
                App.ShowCustomToast("Merci de mettre votre email et mot de passe", Color.White, Color.Red);
            }
            else
            {
                await LoginParentEPasync(EmailText, PasswordText, true);
            }
        }

    }
}
