/*
 * Forwards each child-related request (cursus/year lookup, photo upload, child create, update and
 * delete, QR code update, message send) to a new ParentRestClient and returns its
 * ResponseMessageObject unchanged. No state is shared: every method builds its own client, so
 * calls need no order.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using DalroTia.Interfaces;
using DalroTia.Models;
using DalroTia.RestClients;


namespace DalroTia.Services
{
    public class AddChiledServices : IAddChildServices
    {
        public async Task<ResponseMessageObject> GetListCursusYear()
        {
            ParentRestClient client = new ParentRestClient();
            return await client.GetCursuswithYear();
        }
        /// <summary>
        /// The stream is handed on without being disposed here, so the caller stays responsible for
        /// closing it; path and folderName pass through unchecked.
        /// </summary>
        public async Task<ResponseMessageObject> UploadPhoto(Stream mediaFile,string path,string folderName)
        {
            ParentRestClient client = new ParentRestClient();
            return await client.UploadImage(mediaFile, path, folderName);
        }
        public async Task<ResponseMessageObject> AddChild(Child child)
        {
            ParentRestClient client = new ParentRestClient();
            return await client.PostChildAsync(child);
        }

        /// <summary>
        /// No validation happens here: any id or QR string, including null or empty, reaches the
        /// client as given.
        /// </summary>
        public async Task<ResponseMessageObject> UpdateQrCode(int idchild, string qrCode)
        {
            ParentRestClient client = new ParentRestClient();
            return await client.UpdateQrCode(idchild, qrCode);
        }

        public async Task<ResponseMessageObject> UpdateChild(ChildUpdate childUpdate)
        {
            ParentRestClient client = new ParentRestClient();
            return await client.UpdateChild(childUpdate);
        }

        /// <summary>
        /// Removal is keyed only by the child id.
        /// </summary>
        public async Task<ResponseMessageObject> DeleteChildParent(int idchild)
        {
            ParentRestClient client = new ParentRestClient();
            return await client.DeleteChildParent(idchild);           
        }

        public async Task<ResponseMessageObject> SendLoveMessage(LoveMessageModel loveMessage)
        {
            ParentRestClient client = new ParentRestClient();
            return await client.SendLoveMessage(loveMessage);
        }
    }
}
