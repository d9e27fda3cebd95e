/*
 * Forwards each gift operation to a newly created ParentRestClient and hands back the
 * ResponseMessageObject it returns, without inspecting or changing it. No client or other state is
 * kept between calls, so the methods can be called in any order and side by side. Gifts are
 * created, edited, removed and validated, and looked up by child in three groupings. A photo
 * upload passes its stream, path and folder name straight through.
 */
using DalroTia.Interfaces;
using DalroTia.ViewModels;
using DalroTia.RestClients;
using DalroTia.Utils;
using System;
using System.IO;
using System.Threading.Tasks;
using DalroTia.Models;

namespace DalroTia.Services
{
    public  class AddGiftServices : IAddGiftServices
    {
        public async Task<ResponseMessageObject> AddGift(Gift gift)
        {
            var rest = new ParentRestClient();
            return await rest.PostGiftdAsync(gift);

        }

        public async Task<ResponseMessageObject> GetGiftByIdChild(int childid)
        {
            var rest = new ParentRestClient();
            return await rest.GetGifByIdChild(childid);
        }

        public async Task<ResponseMessageObject> GetSentReceivedByIdChild(int childid)
        {
            var rest = new ParentRestClient();
            return await rest.GetSentReceivedGiftsByIdChild(childid);
        }

        public async Task<ResponseMessageObject> GetGotWonByIdChild(int childid)
        {
            var rest = new ParentRestClient();
            return await rest.GetGotWonGiftsByIdChild(childid);
        }

        /// <summary>
        /// The argument is a child id, not a gift id, and it is passed on to the client unchanged.
        /// </summary>
        public async Task<ResponseMessageObject> SetGiftSeenByIdChild(int childid)
        {
            var rest = new ParentRestClient();
            return await rest.SetGiftSeenByIdChild(childid);
        }

        public async Task<ResponseMessageObject> UploadPhoto(Stream mediaFile, string path, string folderName)
        {
            var rest = new ParentRestClient();
            return await rest.UploadImage(mediaFile, path, folderName);

        }

        public async Task<ResponseMessageObject> UpdateGift(EditGift editGift)
        {
            var rest = new ParentRestClient();
            return await rest.UpdateGift(editGift);

        }

        /// <summary>
        /// Takes a gift id, unlike the child-id lookups above; ValidateGift below is keyed the same
        /// way.
        /// </summary>
        public async Task<ResponseMessageObject> DeleteGift(int idGift)
        {
            var rest = new ParentRestClient();
            return await rest.RemoveGift(idGift);

        }

        public async Task<ResponseMessageObject> ValidateGift(int idGift)
        {
            var rest = new ParentRestClient();
            return await rest.ValidateGiftByParent(idGift);

        }
    }
}
