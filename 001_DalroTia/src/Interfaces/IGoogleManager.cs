using Plugin.GoogleClient.Shared;
using System;

namespace DalroTia.Interfaces
{
    /// <summary>
    /// Google sign-in; the callback gets the user, or null and a message on failure.
    /// </summary>
    public interface IGoogleManager
    {
        void Login(Action<GoogleUser, string> onLoginComplete);
    }
}
