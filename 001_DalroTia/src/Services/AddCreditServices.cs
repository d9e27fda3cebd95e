/*
 * Passes credit requests to a fresh ParentRestClient per call: AddCredit posts the Credit through
 * PostFreeCreditAsync, and GetListFrequency fetches all frequencies. Results return unchanged and
 * nothing is kept between calls.
 */
using DalroTia.Interfaces;
using DalroTia.Models;
using DalroTia.RestClients;
using System;
using System.Threading.Tasks;

namespace DalroTia.Services
{
    public class AddCreditServices : IAddCreditServices
    {
        public async Task<ResponseMessageObject> AddCredit(Credit credit)
        {
            ParentRestClient client = new ParentRestClient();
            return await client.PostFreeCreditAsync(credit);
        }
        public async Task<ResponseMessageObject> GetListFrequency()
        {
            ParentRestClient client = new ParentRestClient();
            return await client.GetAllFrequency();
        }
    }
}
