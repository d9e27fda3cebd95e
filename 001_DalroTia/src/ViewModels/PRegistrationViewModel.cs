/*
 * Backs a parent sign-up screen that offers three routes to the same account-creation step: a
 * Google login, a Facebook login or a manual form. Each route fills the shared PName, PEmail and
 * PPassword fields and then calls CreateParentProfile. That method builds a Parent, posts it
 * through the injected IParentServices and, on success, stores the returned id and decoded
 * credentials in Settings before opening the PIN code page. The manual route first runs the four
 * Check methods, which also set the validity flags and check-mark images the view binds to. Every
 * setter of the four text inputs re-runs UpdateButton, so the submit button's colors and
 * IsValidForm follow whether all four inputs are filled.
 */
using DalroTia.Interfaces;
using DalroTia.Models;
using DalroTia.RestClients;
using DalroTia.Utils;
using DalroTia.Views;
using Plugin.FirebasePushNotification;
using Plugin.GoogleClient.Shared;
using System;
using System.Text.RegularExpressions;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace DalroTia.ViewModels
{
    public class PRegistrationViewModel : BaseViewModel
    {
        private readonly IParentServices parentServices;

        /// <summary>
        /// These are plain fields with no change notice. They carry the name, email and password
        /// from whichever route ran into CreateParentProfile, which returns without doing anything
        /// if any of the three is still null.
        /// </summary>
        public string PName;
        public string PEmail;
        public string PPassword;
        public long PinCode;

        private GoogleUser _googleUser;
        //button color
        private string btnTextColor = "#F4F4F4";
        /// <summary>
        /// The border starts in the same inactive color as the text, and UpdateButton always
        /// changes the two together.
        /// </summary>
        private string btnBorderColor = "#F4F4F4";
        /// <summary>
        /// Stays false until UpdateButton sees all four inputs non-empty. It tracks only whether
        /// the inputs are present, not the content rules applied by the Check methods.
        /// </summary>
        private bool isValidForm = false;

        public GoogleUser GoogleUser
        {
            get => _googleUser;
            set
            {
                _googleUser = value;
                OnPropertyChanged(nameof(GoogleUser));
            }
        }

        public string BtnTextColor
        {
            get => btnTextColor;
            set
            {
                btnTextColor = value;
                OnPropertyChanged(nameof(BtnTextColor));
            }
        }

        public string BtnBorderColor
        {
            get => btnBorderColor;
            set
            {
                btnBorderColor = value;
                OnPropertyChanged(nameof(BtnBorderColor));
            }
        }

        public bool IsValidForm
        {
            get => isValidForm;
            set
            {
                isValidForm = value;
                OnPropertyChanged(nameof(IsValidForm));
            }
        }

        // Text input needs
        public string _NameText;
        public string _EmailText;
        public string _PasswordText;
        public string _ImageCheckFirstName;
        public string _ImageCheckEmailText;
        public string _ImageCheckConfirmPassword;
        public string _ImageCheckPasswordText;
        public string _ConfirmPasswordText;

        public string NameText
        {
            get => _NameText;
            // Each new value resets the error flag to true, so a red state from an earlier submit
            // disappears while the user types. Validity is decided again only by the Check
            // methods.
            set { _NameText = value; IsValidNameText = true; UpdateButton(); }
        }

        /// <summary>
        /// Turns on the active state only when none of the four inputs is null or empty. For
        /// example, with a name, an email and both passwords typed in, the colors switch and
        /// IsValidForm becomes true; clearing any one of them restores the grey defaults. Email
        /// format and password strength are not looked at here.
        /// </summary>
        private void UpdateButton()
        {
            if (!(string.IsNullOrEmpty(NameText) || string.IsNullOrEmpty(EmailText) || string.IsNullOrEmpty(PasswordText) || string.IsNullOrEmpty(ConfirmPasswordText)))
            {
                BtnBorderColor = "#00ACFF";
                BtnTextColor = "#009BFE";
                IsValidForm = true;
            }
            else
            {
                BtnBorderColor = "#F4F4F4";
                BtnTextColor = "#F4F4F4";
                IsValidForm = false;
            }
        }

        public string EmailText
        {
            get => _EmailText;
            // Follows the same pattern as NameText: it clears the email error flag and then
            // recomputes the button state.
            set { _EmailText = value; IsValidEmailText = true; UpdateButton(); }
        }

        public string PasswordText
        {
            get => _PasswordText;
            set { _PasswordText = value; IsValidPasswordText = true; UpdateButton(); }
        }

        public string ImageCheckFirstName
        {
            get => _ImageCheckFirstName;
            set
            {
                _ImageCheckFirstName = value;
                OnPropertyChanged(nameof(ImageCheckFirstName));
            }
        }

        public string ImageCheckEmailText
        {
            get => _ImageCheckEmailText;
            set
            {
                _ImageCheckEmailText = value;
                OnPropertyChanged(nameof(ImageCheckEmailText));
            }
        }

        public string ImageCheckConfirmPassword
        {
            get => _ImageCheckConfirmPassword;
            set
            {
                _ImageCheckConfirmPassword = value;
                OnPropertyChanged(nameof(ImageCheckConfirmPassword));
            }
        }

        public string ImageCheckPasswordText
        {
            get => _ImageCheckPasswordText;
            set
            {
                _ImageCheckPasswordText = value;
                OnPropertyChanged(nameof(ImageCheckPasswordText));
            }
        }

        /// <summary>
        /// Starts true so no error shows before the first submit. Only CheckFirstEntry ever sets it
        /// to false.
        /// </summary>
        public bool _isValidNameText = true;
        public bool IsValidNameText
        {
            get => _isValidNameText;
            set
            {
                _isValidNameText = value;
                OnPropertyChanged(nameof(IsValidNameText));
            }
        }

        public bool _isValidEmailText = true;
        public bool IsValidEmailText
        {
            get => _isValidEmailText;
            set
            {
                _isValidEmailText = value;
                OnPropertyChanged(nameof(IsValidEmailText));
            }
        }

        public bool _isValidPasswordText = true;
        public bool IsValidPasswordText
        {
            get => _isValidPasswordText;
            set
            {
                _isValidPasswordText = value;
                OnPropertyChanged(nameof(IsValidPasswordText));
            }
        }

        public bool _isValidConfPasswordText = true;
        public bool IsValidConfPasswordText
        {
            get => _isValidConfPasswordText;
            set
            {
                _isValidConfPasswordText = value;
                OnPropertyChanged(nameof(IsValidConfPasswordText));
            }
        }

        public string ConfirmPasswordText
        {
            get => _ConfirmPasswordText;
            // Changing the confirmation clears only its own flag and does not compare it with the
            // password. A mismatch is found by CheckConfirmPassword on submit.
            set { _ConfirmPasswordText = value; IsValidConfPasswordText = true; UpdateButton(); }
        }

        public Color _BorderColorNameEntry;
        public Color BorderColorNameEntry
        {

            get => _BorderColorNameEntry;
            set
            {
                _BorderColorNameEntry = value;
                OnPropertyChanged(nameof(BorderColorNameEntry));
            }
        }

        #region Commands
        /// <summary>
        /// Every read of these properties builds a new Command instance, and the bound view keeps
        /// whichever instance it read.
        /// </summary>
        public ICommand RegistrationGmail => new Command(GmailRegistration);
        public ICommand RegistrationFacebook => new Command(FacebookRegistration);
        public ICommand ManualRegistration => new Command(RegistrationManual);

        public ICommand OpenCGUCommand => new Command( () =>
        {
            OpenLink("https://terms.example/cgu/");
        });
        public ICommand OpenCGVCommand => new Command( () =>
        {
            OpenLink("https://terms.example/cgv/");
        });

        /// <summary>
        /// Opens the given address in the device browser through Xamarin.Essentials
        /// Browser.OpenAsync. Both link commands above pass fixed addresses.
        /// </summary>
        private async void OpenLink(string uri)
        {
            await Browser.OpenAsync(uri);
        }

        #endregion

        #region Constructor
        public PRegistrationViewModel(IParentServices parentservice)
        {
            // IconMenuLeft is inherited from BaseViewModel and sets the header's left icon. The
            // injected service is the one CreateParentProfile uses for the create call.
            IconMenuLeft = "ReturnArrow.png";
            parentServices = parentservice;
        }

        #endregion

        #region Methods
        //Google login
        private void GmailRegistration()
        {
            // Sets the shared StaticList flag before handing off to the platform Google manager,
            // which reports back through OnLoginCompleteG.
            StaticList.LoginGoogleClicked = true;
            DependencyService.Get<IGoogleManager>().Login(OnLoginCompleteG);
        }

        /// Callback for Google login
        private async void OnLoginCompleteG(Plugin.GoogleClient.Shared.GoogleUser googleUser, string message)
        {
            // A null user takes the failure path: a toast is shown and no account is created. The
            // message argument is not read.
            if (googleUser != null)
            {
                // The Google given name, email and Id become the account's name, email and
                // PPassword.
                PName = googleUser.GivenName;
                PEmail = googleUser.Email;
                PPassword = googleUser.Id;

                CreateParentProfile();
            }
            else
            {
                App.ShowCustomToast("Échec de connexion, merci de réessayer ou créer un nouveau compte", Color.White, Color.Red);
            }
        }

        //Facebook login
        private void FacebookRegistration()
        {
            // Follows the same flow as Google, but the platform Facebook manager calls back into
            // OnLoginComplete, and no StaticList flag is set here.
            DependencyService.Get<IFacebookManager>().Login(OnLoginComplete);
        }


        /// Callback for Facebook login
        private async void OnLoginComplete(FacebookUser facebookUser, string message)
        {
            if (facebookUser != null)
            {
                PName = facebookUser.FirstName;
                PEmail = facebookUser.Email;
                PPassword = facebookUser.Id;

                CreateParentProfile();
            }
            else
            {
                App.ShowCustomToast("Échec de connexion, merci de réessayer ou créer un nouveau compte", Color.White, Color.Red);
            }
        }

        //Manual login
        private async void RegistrationManual()
        {
            // IsBusy blocks repeated taps. A second tap while the first request is running returns
            // at once.
            if (IsBusy)
                return;

            IsBusy = true;
            try
            {
                // && short-circuits, so the checks stop at the first failure. With an invalid
                // name, for example, the email and password check images are not updated on that
                // tap.
                bool isValidate = CheckFirstEntry() && CheckEmail() && CheckPasswordText() && CheckConfirmPassword();
                if (isValidate)
                {
                    PName = NameText;
                    PEmail = EmailText;
                    PPassword = PasswordText;

                    // This call is awaited, so IsBusy stays true until the request and any
                    // navigation have finished.
                    await CreateParentProfile(true);
                }
            }
            catch (Exception ex)
            {
                ExceptionsMsgs.DisplayMsg(ex.Message, GetType().Name);
            }
            // Runs after the try/catch, so the busy state is cleared whether or not an exception
            // was reported.
            IsBusy = false;
        }

        ///create new parent
        private async Task CreateParentProfile(bool isManual = false)
        {
            try
            {
                // Returns silently if any of the three fields is null, for instance when a social
                // provider's user has a null Email.
                if (PName == null || PPassword == null || PEmail == null)
                    return;

                // Only one name is collected, so PName fills both FirstName and LastName.
                Parent parent = new Parent
                {
                    FirstName = PName,
                    LastName = PName,
                    Password = PPassword,
                    Email = PEmail,
                    PinCode  = "0000"
                };

                // Stored in the shared StaticList before the request, so it is set even when
                // creation then fails.
                StaticList.ParentToCreate = parent;

                ////create parent
                ResponseMessageObject response = await parentServices.CreateUserParent(parent);

                // There are three outcomes. OK saves the login data and moves on to the PIN page.
                // Conflict means the account already exists, and the toast points the user to the
                // existing-member tab. Any other status shows a generic retry toast.
                if (response.StatusCode == HttpStatusCode.OK)
                {
                    // The `as` cast yields null if MyObject has another type. The next line would
                    // then throw, and the catch below shows the generic toast.
                    ParentLoginResponse _parentLogin = response.MyObject as ParentLoginResponse;

                    Settings._codeIdParentKey = _parentLogin.ParentId;
                    // The auth username and password arrive Base64-encoded and are decoded as
                    // UTF-8 before being stored. Invalid Base64 throws FormatException, which is
                    // also caught below.
                    Settings._userNameAuth = System.Text.Encoding.UTF8.GetString(Convert.FromBase64String(_parentLogin.AuthenticationUsername));
                    Settings._passwordAuth = System.Text.Encoding.UTF8.GetString(Convert.FromBase64String(_parentLogin.AuthenticationPassword));

                    await NavigateToPageWithLoading(new PPinCodePage());
                }
                else if (response.StatusCode == HttpStatusCode.Conflict)
                {
                    App.ShowCustomToast("Le compte existe déjà, merci de vous connecter sur l'onglet Déjà Membre", Color.White, Color.Red);
                }
                else
                {
                    App.ShowCustomToast("Un prblème est survenu, merci de réessayer une autre méthode", Color.White, Color.Red);
                }
            }
            catch (Exception)
            {
                // Any exception from the request or the decoding ends here, with the same toast as
                // an unknown status.
                App.ShowCustomToast("Un prblème est survenu, merci de réessayer une autre méthode", Color.White, Color.Red);
            }
        }
        #endregion

        #region Check Validity manual registration

        /// Check First name is valid?
        public bool CheckFirstEntry()
        {
            // Spaces are removed before the check, so multi-word names pass, while any other
            // character that is not a letter or digit fails. For example, "Jean Paul" becomes
            // "JeanPaul" and is valid, "Jean-Paul" fails on the hyphen, and input made only of
            // spaces becomes empty and fails.
            var NomTxt = string.Empty;

            if (!string.IsNullOrEmpty(NameText))
            {
                NomTxt = NameText.Replace(" ", "");
            }

            if (string.IsNullOrEmpty(NomTxt) || NomTxt.Any(c => !char.IsLetterOrDigit(c)))
            {
                IsValidNameText = false;
                ImageCheckFirstName = "RedValid.png";
            }
            else
            {
                IsValidNameText = true;
                ImageCheckFirstName = "Validate.png";
            }
            return IsValidNameText;
        }

        /// Check Email is valid?
        public bool CheckEmail()
        {
            // The empty check runs before the pattern because Regex.IsMatch throws on null input.
            // The result sets both the flag and the check-mark image that the view shows.
            if (string.IsNullOrEmpty(EmailText) || !Regex.IsMatch(EmailText, @"^(?(\"")(\"".+?(?<!\\)\""@)|(([0-9a-z]((\.(?!\.))|[-!#\$%&'\*\+/=\?\^`\{\}\|~\w])*)(?<=[0-9a-z])@))(?(\[)(\[(\d{1,3}\.){3}\d{1,3}\])|(([0-9a-z][-0-9a-z]*[0-9a-z]*\.)+[a-z0-9][\-a-z0-9]{0,22}[a-z0-9]))$"))
            {
                IsValidEmailText = false;
                ImageCheckEmailText = "RedValid.png";
            }
            else
            {
                IsValidEmailText = true;
                ImageCheckEmailText = "Validate.png";
            }
            return IsValidEmailText;
        }

        /// Check Password is valid?
        public bool CheckPasswordText()
        {
            // The password needs at least 8 characters, including one upper-case letter, one
            // lower-case letter and one digit. For example, "Abcdefg1" passes, "abcdefg1" fails
            // for lack of an upper-case letter, and "Abc1" fails on length.
            if (string.IsNullOrEmpty(PasswordText) || !PasswordText.Any(char.IsUpper) || !PasswordText.Any(char.IsDigit) || !PasswordText.Any(char.IsLower) || PasswordText.Length < 8)
            {
                IsValidPasswordText = false;
                ImageCheckPasswordText = "RedValid.png";
            }
            else
            {
                IsValidPasswordText = true;
                ImageCheckPasswordText = "Validate.png";
            }
            return IsValidPasswordText;
        }

        /// Check Confirm Password is valid?
        public bool CheckConfirmPassword()
        {
            // The comparison is exact and case-sensitive, so "Pass1234" and "pass1234" do not
            // match. An empty confirmation also fails, even when the password is empty too.
            if (string.IsNullOrEmpty(ConfirmPasswordText) || ConfirmPasswordText != PasswordText)
            {
                IsValidConfPasswordText = false;
                ImageCheckConfirmPassword = "RedValid.png";
            }
            else
            {
                IsValidConfPasswordText = true;
                ImageCheckConfirmPassword = "Validate.png";
            }
            return IsValidConfPasswordText;
        }
        #endregion
    }
}
