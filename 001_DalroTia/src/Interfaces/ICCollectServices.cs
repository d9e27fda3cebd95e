using DalroTia.Models;
using DalroTia.RestClients;
using System.IO;
using System.Threading.Tasks;

namespace DalroTia.Interfaces
{
    /// <summary>
    /// Child-side collection of a challenge with its photo proof.
    /// </summary>
    public interface ICCollectServices
    {
        Task<ResponseMessageObject> CollectChallange(GetChallangeChild childchallenge);
        Task<ResponseMessageObject> UploadPhoto(Stream mediaFile, string path, string nameBucket);
    }
}
