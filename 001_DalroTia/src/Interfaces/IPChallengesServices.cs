using DalroTia.Models;
using DalroTia.RestClients;
using System.IO;
using System.Threading.Tasks;

namespace DalroTia.Interfaces
{
    /// <summary>
    /// Parent-side challenge operations for one child.
    /// </summary>
    public interface IPChallengesServices
    {
        Task<ResponseMessageObject> AddChallange(AddChallengeModel challenge);
        Task<ResponseMessageObject> UploadPhoto(Stream mediaFile, string path, string folderName);
        Task<ResponseMessageObject> RemoveChallange(int idChallange);
        Task<ResponseMessageObject> ValidateChallengeByParent(int idChallange);
        Task<ResponseMessageObject> UpdateChallenege(Challenge challenge);
        Task<ResponseMessageObject> GetPToValidateByIdChild(int childid);
        Task<ResponseMessageObject> GetPToDoByIdChild(int childid);
    }
}
