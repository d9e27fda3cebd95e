/*
 * Backs a form for choosing a new password. Both inputs are checked on every change, and the save
 * command sends the new password with the email held in Settings._EmailReset. The Check methods
 * return true when an error is showing, so saving needs both of them to return false. An OK
 * response closes the popup, other statuses leave it open with no message, and exceptions show a
 * toast.
 */
using DalroTia.Interfaces;
using DalroTia.Utils;
using System;
using System.Linq;
using System.Net;
using System.Windows.Input;
using Xamarin.Forms;

namespace DalroTia.ViewModels
{
    public class PResetPasswordViewModel : BaseViewModel
    {
        string newPassword;
        string confirmPassword;
        private readonly IParentServices parentServices;
        public ICommand SaveCommand => new Command(SaveChangesAsync);

        #region Properties

        public string NewPassword
        {
            set
            {
                newPassword = value;
                OnPropertyChanged(nameof(NewPassword));
                // Setting the password re-validates only the password. The confirmation is checked
                // again when it changes itself or on save.
                CheckPasswordText();
            }
            get
            {
                return newPassword;
            }
        }

        public string ConfirmPassword
        {
            set
            {
                confirmPassword = value;
                OnPropertyChanged(nameof(ConfirmPassword));
                CheckConfirmPassword();
            }
            get
            {
                return confirmPassword;
            }
        }

        /// <summary>
        /// True means the password error is visible. This is the reverse of the IsValid flags on
        /// the registration screen.
        /// </summary>
        public bool _VisiPasswordText;
        public bool VisiPasswordText
        {
            get => _VisiPasswordText;
            set
            {
                _VisiPasswordText = value;
                OnPropertyChanged(nameof(VisiPasswordText));
            }
        }

        public bool _VisiConfPasswordText;
        public bool VisiConfPasswordText
        {
            get => _VisiConfPasswordText;
            set
            {
                _VisiConfPasswordText = value;
                OnPropertyChanged(nameof(VisiConfPasswordText));
            }
        }

        public string _ImageCheckPasswordText;

        public string ImageCheckPasswordText
        {
            get => _ImageCheckPasswordText;
            set
            {
                _ImageCheckPasswordText = value;
                OnPropertyChanged(nameof(ImageCheckPasswordText));
            }
        }

        public string _ImageCheckConfirmPassword;
        public string ImageCheckConfirmPassword
        {
            get => _ImageCheckConfirmPassword;
            set
            {
                _ImageCheckConfirmPassword = value;
                OnPropertyChanged(nameof(ImageCheckConfirmPassword));
            }
        }

        #endregion

        #region Constructor
        public PResetPasswordViewModel(IParentServices parentServices)
        {
            IconMenuLeft = "ReturnArrow.png";
            this.parentServices = parentServices;
        }
        #endregion

        async void SaveChangesAsync(object obj)
        {
            // IsBusy blocks a second save while a request is running.
            if (IsBusy)
                return;

            IsBusy = true;

            try
            {
                // When the password check reports an error, short-circuiting skips the
                // confirmation check for that tap.
                bool isValid = !CheckPasswordText() && !CheckConfirmPassword();
                if (isValid)
                { 
                    var result = await parentServices.ResetPasswordParent(Settings._EmailReset,NewPassword);
                    // Any status other than OK leaves the popup open and shows nothing.
                    if (result.StatusCode == HttpStatusCode.OK)
                    {
                        await ClosePopUpAsync();
                    }
                }
            }
            catch (Exception)
            {
                App.ShowCustomToast("Un problème est survenu, merci de réessayer", Color.White, Color.Red);
            }

            // Runs after the try/catch, so the busy state is always cleared.
            IsBusy = false;
        }

        private bool CheckPasswordText()
        {
            // Applies the same rule as registration: at least 8 characters, with an upper-case
            // letter, a lower-case letter and a digit. It returns the error flag, so "Abcdefg1"
            // returns false.
            if (string.IsNullOrEmpty(NewPassword) || !NewPassword.Any(char.IsUpper) || !NewPassword.Any(char.IsDigit) || !NewPassword.Any(char.IsLower) || NewPassword.Length < 8)
            {
                VisiPasswordText = true;
                ImageCheckPasswordText = "RedValid.png";
            }
            else
            {
                VisiPasswordText = false;
                ImageCheckPasswordText = "Validate.png";
            }
            return VisiPasswordText;
        }

        private bool CheckConfirmPassword()
        {
            // An exact, case-sensitive match against NewPassword is required, and an empty
            // confirmation counts as an error.
            if (string.IsNullOrEmpty(ConfirmPassword) || ConfirmPassword != NewPassword)
            {
                VisiConfPasswordText = true;
                ImageCheckConfirmPassword = "RedValid.png";
            }
            else
            {
                VisiConfPasswordText = false;
                ImageCheckConfirmPassword = "Validate.png";
            }
            return VisiConfPasswordText;
        }
    }
}
