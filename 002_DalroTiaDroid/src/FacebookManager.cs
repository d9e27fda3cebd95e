using System;
using DalroTia.Droid;
using DalroTia.Interfaces;
using DalroTia.Models;
using Plugin.FacebookClient;
using Xamarin.Forms;

[assembly: Dependency(typeof(FacebookManager))]
namespace DalroTia.Droid
{
    /// <summary>
    /// Facebook sign-in: the callback gets the signed-in user, or null and the reason.
    /// </summary>
    public class FacebookManager : IFacebookManager
    {
        /// <summary>
        /// async void: the caller cannot await this, so the outcome arrives only through the
        /// callback.
        /// </summary>
        public async void Login(Action<FacebookUser, string> onLoginComplete)
        {
            FacebookUser user = null;
            string message;
            try
            {
                var profile = await CrossFacebookClient.Current.LoginAsync();
                if (profile != null)
                {
                    user = new FacebookUser { Id = profile.Id, Email = profile.Email, FirstName = profile.FirstName };
                }
                // A null profile without an exception counts as no account; an empty message means
                // success.
                message = user == null ? "No Facebook account" : string.Empty;
            }
            catch (Exception ex)
            {
                message = ex.Message;
            }
            // Runs once, after success or failure, outside the try.
            onLoginComplete(user, message);
        }
    }
}
