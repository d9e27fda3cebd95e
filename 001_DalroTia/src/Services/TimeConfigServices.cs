/*
 * Passes time-configuration, time-won and offline-credit calls to REST clients, creating a new
 * ParentRestClient or ChildRestClient on every call and returning its ResponseMessageObject
 * unchanged.
 */
using DalroTia.Interfaces;
using DalroTia.Models;
using DalroTia.RestClients;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace DalroTia.Services
{
    public class TimeConfigServices : ITimeConfigServices
    {
        public async Task<ResponseMessageObject> GetTimeConfigByIdChild(int idchild, string timetype)
        {
            var parentRestClient = new ParentRestClient();
            return await parentRestClient.GetTimeConfigByIdChild(idchild, timetype);
        }

        /// <summary>
        /// The OfflineCredit is sent through the child-side client's lock-screen credit call.
        /// </summary>
        public async Task<RestClients.ResponseMessageObject> PostLoockScreenWonCredit(OfflineCredit screenOffCredit)
        {
            var childRestClient = new ChildRestClient();
            return await childRestClient.PostLoockScreenWonCredit(screenOffCredit);
        }

        public async Task<RestClients.ResponseMessageObject> UpdateTimeConfig(List<DayConfigUpdate> daysConfigUpdate)
        {
            var parentRestClient = new ParentRestClient();
            return await parentRestClient.UpdateTimeConfig(daysConfigUpdate);
        }

        /// <summary>
        /// Time won goes through ChildRestClient, while reading and updating the configuration go
        /// through ParentRestClient.
        /// </summary>
        public async Task<ResponseMessageObject> UpdateTimeWon(TimeWonChild timeWonChild)
        {
            var childRestClient = new ChildRestClient();
            return await childRestClient.PostTimeWonhildasync(timeWonChild);
        }
    }
}
