using DalroTia.Models;
using DalroTia.RestClients;
using System.Threading.Tasks;

namespace DalroTia.Interfaces
{
    /// <summary>
    /// Parent account: login, registration, PIN, password and push subscription.
    /// </summary>
    public interface IParentServices
    {
        Task<ResponseMessageObject> PostUserLogin(UserLogin userLogin);
        Task<ResponseMessageObject> CreateUserParent(Parent parent);
        Task<ResponseMessageObject> UpdatePinParent(ParentPinUpdate parentupdate);
        Task<ResponseMessageObject> UpdatePasswordParent(ParentPasswordUpdate parentupdate);
        Task<ResponseMessageObject> ForgotPasswordParent(string email);
        Task<ResponseMessageObject> ResetPasswordParent(string email, string newPassword);
        Task<ResponseMessageObject> SubscribeFirebaseParent(int idparent, string token);
    }
}
