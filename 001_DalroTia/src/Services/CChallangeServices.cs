/*
 * Fetches a child's challenges through a new ChildRestClient on each call and returns the client's
 * response object as received. There are three views, all keyed by child id: the full list, the
 * received challenges and the archived challenges.
 */
using DalroTia.Interfaces;
using DalroTia.ViewModels;
using DalroTia.RestClients;
using DalroTia.Utils;
using System;
using System.Threading.Tasks;
using DalroTia.Models;

namespace DalroTia.Services
{
    public class CChallangeServices : IChildChallange
    {
        public async Task<ResponseMessageObject> GetListChallangeChild(int idchild)
        {
            var rest = new ChildRestClient();
            return await rest.GetChallangeByIdChild(idchild);

        }

        public async Task<ResponseMessageObject> GetCReceived(int idchild)
        {
            var rest = new ChildRestClient();
            return await rest.GetCReceivedChallenges(idchild);

        }

        public async Task<ResponseMessageObject> GetCArchived(int idchild)
        {
            var rest = new ChildRestClient();
            return await rest.GetCArchivedChallenges(idchild);

        }
    }
}
