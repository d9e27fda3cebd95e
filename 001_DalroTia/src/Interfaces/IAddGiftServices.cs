using DalroTia.Models;
using DalroTia.RestClients;
using System.IO;
using System.Threading.Tasks;

namespace DalroTia.Interfaces
{
    /// <summary>
    /// Parent-side gift operations for one child.
    /// </summary>
    public interface IAddGiftServices
    {
        Task<ResponseMessageObject> AddGift(Gift gift);
        Task<ResponseMessageObject> GetSentReceivedByIdChild(int childid);
        Task<ResponseMessageObject> GetGotWonByIdChild(int childid);
        Task<ResponseMessageObject> SetGiftSeenByIdChild(int childid);
        Task<ResponseMessageObject> UploadPhoto(Stream mediaFile, string path, string folderName);
        Task<ResponseMessageObject> UpdateGift(EditGift editGift);
        Task<ResponseMessageObject> DeleteGift(int idGift);
        Task<ResponseMessageObject> ValidateGift(int idGift);
    }
}
