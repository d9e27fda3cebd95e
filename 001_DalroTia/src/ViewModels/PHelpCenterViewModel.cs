/*
 * Backs the help centre page with two contact actions. One opens the device mail composer through
 * Xamarin.Essentials Email with a prefilled recipient and body. The other asks a platform
 * implementation of ISentMessage, resolved through DependencyService, to send a WhatsApp message.
 * The constructor sets the left menu icon.
 */
using DalroTia.Interfaces;
using DalroTia.Utils;
using System;
using System.Collections.Generic;
using System.Net.Mail;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace DalroTia.ViewModels
{
    public class PHelpCenterViewModel : BaseViewModel
    {
        public ICommand SendWpMsgCommand
        {
            get
            {
                return new Command(SendWpMsg);
            }
        }
        public ICommand SendEmailCommand
        {
            get
            {
                return new Command(SendEmail);
            }
        }
        public PHelpCenterViewModel()
        {
            IconMenuLeft = "hamburgerMenu.png";
        }

        /// <summary>
        /// Opens the mail composer with a fixed body and one recipient. An unsupported-feature
        /// error and any other error both show the same toast.
        /// </summary>
        private async void SendEmail(object obj)
        {
            try
            {
                var message = new EmailMessage
                {
                    Body = "Test mail",
                    To = new List<string> { "contact@helpdesk.example" },
                };
                await Email.ComposeAsync(message);
            }
            catch (FeatureNotSupportedException fbsEx)
            {
                // Email is not supported on this device
                App.ShowCustomToast("Un problème est survenu, merci de réessayer", Color.White, Color.Red);
            }
            catch (Exception ex)
            {
                // Some other exception occurred
                App.ShowCustomToast("Un problème est survenu, merci de réessayer", Color.White, Color.Red);
            }
        }

        /// <summary>
        /// DependencyService.Get returns whatever platform class is registered for ISentMessage,
        /// and the fixed arguments are passed to it unchanged.
        /// </summary>
        private void SendWpMsg(object obj)
        {
            DependencyService.Get<ISentMessage>().SendWhatsappMsg("", "+33600000000");
        }
    }
}
