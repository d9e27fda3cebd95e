/*
 * Exposes parent account actions (login, sign-up, PIN and password changes, password recovery and
 * Firebase subscription) as async methods. Each method builds a new ParentRestClient, awaits one
 * matching client method and returns its ResponseMessageObject as is. No state is kept between
 * calls, so they may run in any order.
 */
using System;
using DalroTia.RestClients;
using System.Threading.Tasks;
using DalroTia.Interfaces;
using DalroTia.Models;

namespace DalroTia.Services
{
    public class ParentServices : IParentServices
    {
        public async Task<ResponseMessageObject> PostUserLogin(UserLogin userLogin)
        {
            // The client is created for this call alone. Nothing here catches exceptions, so a
            // failing request reaches the caller.
            var restClient = new ParentRestClient();
            return await restClient.LoginParent(userLogin);
        }

        public async Task<ResponseMessageObject> CreateUserParent(Parent parent)
        {
            var restClient = new ParentRestClient();
            return await restClient.CreateUserAsync(parent);
        }

        public async Task<ResponseMessageObject> UpdatePinParent(ParentPinUpdate parentupdate)
        {
            var restClient = new ParentRestClient();
            return await restClient.UpdatePinParentAsync(parentupdate);
        }

        public async Task<ResponseMessageObject> UpdatePasswordParent(ParentPasswordUpdate parentupdate)
        {
            var restClient = new ParentRestClient();
            return await restClient.UpdatePasswordParentAsync(parentupdate);
        }

        public async Task<ResponseMessageObject> ForgotPasswordParent(string email)
        {
            var restClient = new ParentRestClient();
            return await restClient.ForgotPasswordParentAsync(email);
        }

        public async Task<ResponseMessageObject> ResetPasswordParent(string email,  string newPassword)
        {
            var restClient = new ParentRestClient();
            // Arguments are passed through unchanged and unvalidated, email first, then the new
            // password.
            return await restClient.ResetPasswordParentAsync(email,newPassword);
        }

        public async Task<ResponseMessageObject> SubscribeFirebaseParent(int idparent,string token)
        {
            var restClient = new ParentRestClient();
            return await restClient.SubscribeParentAsync(idparent,token);
        }


       
    }
}
