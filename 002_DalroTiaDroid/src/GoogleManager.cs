using System;
using DalroTia.Droid;
using DalroTia.Interfaces;
using Plugin.GoogleClient;
using Plugin.GoogleClient.Shared;
using Xamarin.Forms;

[assembly: Dependency(typeof(GoogleManager))]
namespace DalroTia.Droid
{
    /// <summary>
    /// Google sign-in: the callback gets the signed-in user, or null and the reason.
    /// </summary>
    public class GoogleManager : IGoogleManager
    {
        /// <summary>
        /// async void: the result comes only through the callback.
        /// </summary>
        public async void Login(Action<GoogleUser, string> onLoginComplete)
        {
            GoogleUser user = null;
            string message;
            try
            {
                user = await CrossGoogleClient.Current.LoginAsync();
                // A null user without an exception counts as no account; an empty message means
                // success.
                message = user == null ? "No Google account" : string.Empty;
            }
            catch (Exception ex)
            {
                message = ex.Message;
            }
            onLoginComplete(user, message);
        }
    }
}
