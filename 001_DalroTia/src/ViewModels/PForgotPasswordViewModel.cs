/*
 * Runs the forgotten-password flow for a parent. It checks the typed email, asks
 * IParentServices.ForgotPasswordParent to send a code, and stores the email and the code returned
 * in the response in StaticList. The code entered later is compared with that stored code on the
 * device. A match saves the email in Settings._EmailReset and opens the reset page. EmailText
 * starts from StaticList.PasswordVerificationEmail, so an instance created for the code page shows
 * the email used in the previous step.
 */
using DalroTia.Interfaces;
using DalroTia.Models;
using DalroTia.RestClients;
using DalroTia.Services;
using DalroTia.Utils;
using DalroTia.Views;
using System;
using System.Net;
using System.Text.RegularExpressions;
using System.Windows.Input;
using Xamarin.Forms;

namespace DalroTia.ViewModels
{
    /// <summary>
    /// The password reset code view model. 
    /// </summary>
    public class PForgotPasswordViewModel : BaseViewModel
    {
        #region job properties
        string emailText = StaticList.PasswordVerificationEmail;
        public string EmailText
        {
            get { return emailText; }
            set
            {
                emailText = value;
                OnPropertyChanged(nameof(EmailText));
            }
        }
        string verificationCode;
        public string VerificationCode
        {
            get { return verificationCode; }
            set
            {
                verificationCode = value;
                OnPropertyChanged(nameof(VerificationCode));
            }
        }
    private readonly IParentServices parentServices;
    #endregion

    #region Buttons Clicked - navigation
    /// <summary>
    /// Requests a code and, on OK, opens the code-entry popup. BadRequest shows a message asking
    /// for the profile's email address, and other statuses show nothing.
    /// </summary>
    public ICommand SendCodeCommand => new Command<object>(SendCommandAsync);
        private async void SendCommandAsync(object obj)
        {
            try
            {
                if (CheckEmail(EmailText))
                {
                    var response = await parentServices.ForgotPasswordParent(EmailText);
                    if (response.StatusCode == HttpStatusCode.OK)
                    {
                        VerificationCode = string.Empty;
                        StaticList.PasswordVerificationEmail = EmailText;
                        StaticList.PasswordVerificationCode = response.MyObject.ToString();
                        await NavigateToPopupPage(new PForgotPasswordCodePage());
                    }
                    else if (response.StatusCode == HttpStatusCode.BadRequest)
                    {
                        App.ShowCustomToast("Merci d’utiliser l’adresse mail lié à votre profil", Color.White, Color.Red);
                    }
                }
                else
                {
                    App.ShowCustomToast("Merci de saisir une adresse mail valide", Color.White, Color.Red);
                }
            }
            catch (Exception)
            {
                App.ShowCustomToast("Un problème est survenu, merci de réessayer", Color.White, Color.Red);
            }
        }
        /// <summary>
        /// Resend variant: it makes the same request and stores the same values as SendCommandAsync
        /// but stays on the current page. It replaces the stored code, so only the newest code is
        /// accepted.
        /// </summary>
        public ICommand SendBackCodeCommand => new Command<object>(SendBackCommandAsync);
        private async void SendBackCommandAsync(object obj)
        {
            try
            {
                if (CheckEmail(EmailText))
                {
                    var response = await parentServices.ForgotPasswordParent(EmailText);
                    if (response.StatusCode == HttpStatusCode.OK)
                    {
                        VerificationCode = string.Empty;
                        StaticList.PasswordVerificationEmail = EmailText;
                        StaticList.PasswordVerificationCode = response.MyObject.ToString();
                    }
                    else if (response.StatusCode == HttpStatusCode.BadRequest)
                    {
                        App.ShowCustomToast("Merci d’utiliser l’adresse mail lié à votre profil", Color.White, Color.Red);
                    }
                }
                else
                {
                    App.ShowCustomToast("Merci de saisir une adresse mail valide", Color.White, Color.Red);
                }
            }
            catch (Exception)
            {
                App.ShowCustomToast("Un problème est survenu, merci de réessayer", Color.White, Color.Red);
            }
        }
        public ICommand DoneCommand => new Command<object>(DoneAsync);
        private async void DoneAsync(object obj)
        {
            // Exact, case-sensitive comparison with the code kept from the last successful send;
            // an empty entry is rejected before any comparison.
            if (!string.IsNullOrEmpty(VerificationCode) && VerificationCode.Equals(StaticList.PasswordVerificationCode))
            {
                Settings._EmailReset = EmailText;
                await NavigateToPopupPage(new PResetPasswordPage());
            }
            else
            {
                App.ShowCustomToast("Le code saisi n’est pas valide ", Color.White, Color.Red);
            }
        }
        /// <summary>
        /// Null or empty input fails before the regular expression runs; Regex.IsMatch is called
        /// without options, so matching is case-sensitive.
        /// </summary>
        public bool CheckEmail(string emailText)
        {
            var emailPattern = @"^(?(\"")(\"".+?(?<!\\)\""@)|(([0-9a-z]((\.(?!\.))|[-!#\$%&'\*\+/=\?\^`\{\}\|~\w])*)(?<=[0-9a-z])@))(?(\[)(\[(\d{1,3}\.){3}\d{1,3}\])|(([0-9a-z][-0-9a-z]*[0-9a-z]*\.)+[a-z0-9][\-a-z0-9]{0,22}[a-z0-9]))$";
            if (string.IsNullOrEmpty(emailText) || !Regex.IsMatch(emailText, emailPattern))
            {
                return false;
            }
            return true;
        }
        #endregion
        public PForgotPasswordViewModel(IParentServices parentServices)
        {
            this.parentServices = parentServices;
        }
    }
}
