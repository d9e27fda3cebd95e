using System;
using System.Threading.Tasks;
using DalroTia.Interfaces;
using DalroTia.Models;
using DalroTia.RestClients;
using DalroTia.Services;
using Unity;

namespace DalroTia.Services
{
    /// <summary>
    /// Service for all child ralted opeation for child
    /// </summary>
    public class GetChildServices : ICGetChild
    {
        /// <summary>
        ///  Service method to get the Child Homescreen information from server
        /// </summary>
        public async Task<ResponseMessageObject> GetChildHomeById(int childP)
        {
            // Each method builds its own client and drops it after the await, so the service keeps
            // no state.
            ChildRestClient Child_rest = new ChildRestClient();
            return await Child_rest.GetChildHomeById(childP);
        }

        /// <summary>
        /// Service method to get the list challenges
        /// </summary>
        public async Task<ResponseMessageObject> GetListChallangeChild(int idchild)
        {
            // Challenges come from the child client, while the two averages below use the report
            // client.
            ChildRestClient Child_rest = new ChildRestClient();
            return await Child_rest.GetChallangeByIdChild(idchild);
        }

        /// <summary>
        /// Service method to get the average program test of child
        /// </summary>
        public async Task<ResponseMessageObject> GetAvaragePrograms(string ChoicePeriod, int idChild)
        {
            // The period is a free string handed straight to the report client; which values work
            // depends on the server.
            ReportrestClient report_Rest = new ReportrestClient();
            return await report_Rest.GetAvaragePograms(ChoicePeriod, idChild);

        }

        /// <summary>
        /// Service method to get the avarage total of the child 
        /// </summary>
        public async Task<ResponseMessageObject> GetAvarageTotal(string ChoicePeriod, int idChild)
        {
            // This repeats the same call in ReportServices, so both paths must change together.
            ReportrestClient report_Rest = new ReportrestClient();
            return await report_Rest.GetAvarageTotal(ChoicePeriod, idChild);

        }

        /// <summary>
        /// get the current global planet of the child 
        /// </summary>
        public async Task<ResponseMessageObject> GetActualGlobalPlanet(int idchild)
        {
            // Uses the child client, unlike the report calls just above.
            ChildRestClient child_Rest = new ChildRestClient();
            return await child_Rest.GetActualGlobalPlanet(idchild);
        }

    }
}
