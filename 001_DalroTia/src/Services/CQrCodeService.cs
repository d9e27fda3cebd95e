using DalroTia.Interfaces;
using DalroTia.RestClients;
using System;
using System.Threading.Tasks;

namespace DalroTia.Services
{
    /// <summary>
    /// The scanned text goes to the server unchanged; this layer neither parses nor checks the
    /// code.
    /// </summary>
    public class CQrCodeService : ICScanQrServices
    {
        /// <summary>
        /// service method to get the child detail on scan
        /// </summary>
        public async Task<ResponseMessageObject> ScanQrCodeChild(string childQrCode)
        {
            // A fresh client is made for each scan, so repeated scans share nothing.
            ChildRestClient child_Rest = new ChildRestClient();
            return await child_Rest.GetChildQrCode(childQrCode);
        }
    }
}
