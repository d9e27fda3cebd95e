using DalroTia.Interfaces;
using DalroTia.Models;
using DalroTia.Utils;
using System;
using System.Linq;
using System.Net;
using System.Windows.Input;
using Xamarin.Forms;

namespace DalroTia.ViewModels
{
    /// <summary>
    /// Changes the logged parent's password; the new one follows the same rule as a reset.
    /// </summary>
    public class PChangePasswordViewModel : BaseViewModel
    {
        private readonly IParentServices parentServices;
        string oldPassword;
        string newPassword;
        string confirmPassword;
        bool visiPasswordText;
        bool visiConfPasswordText;

        public ICommand SaveCommand => new Command(SaveChangesAsync);

        #region Properties
        public string OldPassword
        {
            get => oldPassword;
            set
            {
                oldPassword = value;
                OnPropertyChanged(nameof(OldPassword));
            }
        }

        public string NewPassword
        {
            get => newPassword;
            set
            {
                newPassword = value;
                OnPropertyChanged(nameof(NewPassword));
                // Validating on every change shows the rule label while the parent types.
                CheckPasswordText();
            }
        }

        public string ConfirmPassword
        {
            get => confirmPassword;
            set
            {
                confirmPassword = value;
                OnPropertyChanged(nameof(ConfirmPassword));
                // Only a change to ConfirmPassword re-runs the match check. Editing NewPassword
                // afterwards leaves the mismatch label stale until save.
                CheckConfirmPassword();
            }
        }

        public bool VisiPasswordText
        {
            get => visiPasswordText;
            set
            {
                visiPasswordText = value;
                OnPropertyChanged(nameof(VisiPasswordText));
            }
        }

        public bool VisiConfPasswordText
        {
            get => visiConfPasswordText;
            set
            {
                visiConfPasswordText = value;
                OnPropertyChanged(nameof(VisiConfPasswordText));
            }
        }
        #endregion

        public PChangePasswordViewModel(IParentServices parentServices)
        {
            this.parentServices = parentServices;
        }

        async void SaveChangesAsync()
        {
            if (IsBusy)
                return;

            IsBusy = true;

            try
            {
                // The single & makes both checks run, so both error labels are refreshed even when
                // the first check fails. The input is valid only when neither flag is set.
                bool isValid = !CheckPasswordText() & !CheckConfirmPassword();
                if (isValid)
                {
                    var result = await parentServices.UpdatePasswordParent(new ParentPasswordUpdate
                    {
                        IdParent = Settings._codeIdParentKey,
                        OldPassword = OldPassword,
                        NewPassword = NewPassword
                    });
                    if (result.StatusCode == HttpStatusCode.OK)
                    {
                        App.ShowCustomToast("Modifications enregistrées", Color.White, Color.FromHex("#00FF00"));
                        await ClosePopUpAsync();
                    }
                    else if (result.StatusCode == HttpStatusCode.BadRequest)
                    {
                        // BadRequest is read as a wrong old password. Any other failing status
                        // shows nothing, and the popup stays open.
                        App.ShowCustomToast("Mot de passe incorrecte", Color.White, Color.Red);
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionsMsgs.DisplayMsg(ex.Message, GetType().Name);
            }

            // This is reset after both success and failure, so the button works again.
            IsBusy = false;
        }

        private bool CheckPasswordText()
        {
            // The rule needs at least 8 characters with an uppercase letter, a lowercase letter
            // and a digit. "Abcdefg1" passes, "abcdefg1" fails. The empty check runs first, so Any
            // never runs on null.
            VisiPasswordText = string.IsNullOrEmpty(NewPassword) || !NewPassword.Any(char.IsUpper) || !NewPassword.Any(char.IsDigit)
                || !NewPassword.Any(char.IsLower) || NewPassword.Length < 8;
            return VisiPasswordText;
        }

        private bool CheckConfirmPassword()
        {
            VisiConfPasswordText = string.IsNullOrEmpty(ConfirmPassword) || ConfirmPassword != NewPassword;
            return VisiConfPasswordText;
        }
    }
}
