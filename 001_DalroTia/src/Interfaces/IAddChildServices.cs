using DalroTia.Models;
using DalroTia.RestClients;
using System.IO;
using System.Threading.Tasks;

namespace DalroTia.Interfaces
{
    /// <summary>
    /// Parent-side child management: cursus list, photo upload, creation, QR code, edit, removal
    /// and love messages.
    /// </summary>
    public interface IAddChildServices
    {
        Task<ResponseMessageObject> GetListCursusYear();
        Task<ResponseMessageObject> UploadPhoto(Stream mediaFile, string path, string folderName);
        Task<ResponseMessageObject> AddChild(Child child);
        Task<ResponseMessageObject> UpdateQrCode(int idchild, string qrCode);
        Task<ResponseMessageObject> UpdateChild(ChildUpdate childUpdate);
        Task<ResponseMessageObject> DeleteChildParent(int idchild);
        Task<ResponseMessageObject> SendLoveMessage(LoveMessageModel loveMessage);
    }
}
