/*
 * Carries the parent's challenge operations, each on a new ParentRestClient, and returns the
 * ResponseMessageObject untouched. Nothing is shared between calls. A challenge is added with an
 * AddChallengeModel but updated with a Challenge, and it is removed or validated by challenge id.
 * The lists by child come in three forms (all, to validate, to do), and the frequency list takes
 * no argument.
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
    public class PChallengesServices : IPChallengesServices
    {
        /// <summary>
        /// Takes no argument, so nothing in this method narrows the request.
        /// </summary>
        public async Task<ResponseMessageObject> GetListFrequency()
        {
            var rest = new ParentRestClient();
            return await rest.GetAllFrequency();
           
        }
        
        public async Task<ResponseMessageObject> AddChallange(AddChallengeModel challenge)
        {
            var rest = new ParentRestClient();
            return await rest.PostChallangedAsync(challenge) ;
            
        }

        public async Task<ResponseMessageObject> GetChallangeByIdChild(int childid)
        {
            var rest = new ParentRestClient();
            return await rest.GetChallangeBychildId(childid);
            
        }

        public async Task<ResponseMessageObject> UploadPhoto(Stream mediaFile, string path, string folderName)
        {
            var rest = new ParentRestClient();
            return await rest.UploadImage(mediaFile, path, folderName);

        }

        /// <summary>
        /// Keyed by challenge id, whereas the list methods take a child id.
        /// </summary>
        public async Task<ResponseMessageObject> RemoveChallange(int idChallange)
        {
            var rest = new ParentRestClient();
            return await rest.RemoveChallange(idChallange);

        }

        public async Task<ResponseMessageObject> ValidateChallengeByParent(int idChallange)
        {
            var rest = new ParentRestClient();
            return await rest.ValidateChallengeByParent(idChallange);
        }

        /// <summary>
        /// Takes a full Challenge model, not the AddChallengeModel that AddChallange uses for
        /// creation.
        /// </summary>
        public async Task<ResponseMessageObject> UpdateChallenege(Challenge challenge)
        {
            var rest = new ParentRestClient();
            return await rest.UpdateChallenge(challenge);

        }

        public async Task<ResponseMessageObject> GetPToValidateByIdChild(int childid)
        {
            var rest = new ParentRestClient();
            return await rest.GetPToValidateChallengeBychildId(childid);
        }

        public async Task<ResponseMessageObject> GetPToDoByIdChild(int childid)
        {
            var rest = new ParentRestClient();
            return await rest.GetPToDoChallengeBychildId(childid);
        }

    }
}
