/*
 * Sends a child's collection of a challenge, and its photo uploads, through a new ChildRestClient
 * on each call, returning the client's response unchanged. The whole GetChallangeChild object is
 * handed over for the collection.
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
    public class CCollectionServices : ICCollectServices
    {
        public async Task<ResponseMessageObject> CollectChallange(GetChallangeChild childchallenge)
        {
            var rest = new ChildRestClient();
            return await rest.TakeChallangeAsync(childchallenge);

        }

        public async Task<ResponseMessageObject> UploadPhoto(Stream mediaFile, string path, string folderName)
        {
            var rest = new ChildRestClient();
            return await rest.UploadImage(mediaFile, path, folderName);

        }
    }
}
