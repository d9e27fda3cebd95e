using DalroTia.RestClients;
using System.Threading.Tasks;

namespace DalroTia.Interfaces
{
    /// <summary>
    /// Links a child device through the scanned activation code.
    /// </summary>
    public interface ICScanQrServices
    {
        Task<ResponseMessageObject> ScanQrCodeChild(string childQrCode);
    }
}
