using DalroTia.Models;
using System;

namespace DalroTia.Interfaces
{
    /// <summary>
    /// Facebook sign-in; the callback gets the user, or null and a message on failure.
    /// </summary>
    public interface IFacebookManager
    {
        void Login(Action<FacebookUser, string> onLoginComplete);
    }
}
