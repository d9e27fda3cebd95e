using DalroTia.Interfaces;
using DalroTia.Models;
using DalroTia.RestClients;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace DalroTia.Services
{
    /// <summary>
    /// Relays programme, subject and app-config requests to the server; each call builds a new rest
    /// client and returns its response object unchanged.
    /// </summary>
    public class StaticDataServices : IStaticDataServices
    {
        /// <summary>
        /// Get List Programs
        /// </summary>
        /// <param name="childId"></param>
        /// <returns></returns>

        public async Task<RestClients.ResponseMessageObject> GetProgramsList(int childId)
        {
            var staticDataClient = new StaticDataRestClient();
            return await staticDataClient.GetAllPrograms(childId);
        }

        /// <summary>
        /// Get List Cursus Whit Years
        /// </summary>
        /// <returns></returns>
        public async Task<ResponseMessageObject> GetCursusList()
        {
            var staticDataClient = new StaticDataRestClient();
            return await staticDataClient.GetCursuswithYear();

        }
        /// <summary>
        /// Get List subjects  By Selected Programms
        /// </summary>
        /// <param name="selectedPrograms"></param>
        /// <returns></returns>
        public async Task<ResponseMessageObject> GetListSubjectBySelectedPrograms(SelectedPrograms selectedPrograms)
        {
            var staticDataClient = new StaticDataRestClient();
            return await staticDataClient.GetListSubjectBySelectedProgram(selectedPrograms);
        }
        /// <summary>
        /// Send Config Subjects
        /// </summary>
        /// <param name="configSubjects"></param>
        /// <returns></returns>
        public async Task<ResponseMessageObject> PostListSubjects(ConfigSubjects configSubjects)
        {
            var staticDataClient = new StaticDataRestClient();
            // Sends the child's subject configuration; the server response is returned as is.
            return await staticDataClient.PostConfigSubject(configSubjects);
        }

        /// <summary>
        /// Get Max Value Of Appconfig like TimeWon, ScreenLock, NoWifi for Child
        /// </summary>
        /// <returns></returns>
        public async Task<ResponseMessageObject> GetMaxValueAppConfig()
        {
            var staticDataClient = new StaticDataRestClient();
            // Fetches the server's upper limits for values such as earned time and screen-lock
            // credit.
            return await staticDataClient.GetMaxValueAppConfig();
        }

        /// <summary>
        /// Get Permission Config For Child Phone
        /// </summary>
        /// <returns></returns>
        public async Task<ResponseMessageObject> GetAndroidPermissionConfig(int idPhone)
        {
            var staticDataClient = new StaticDataRestClient();
            return await staticDataClient.GetAndroidPermissionConfig(idPhone);
        }
        /// <summary>
        /// Post Credit WonLook Screen
        /// </summary>
        /// <returns></returns>

        public async Task<ResponseMessageObject> PostLoockScreenWonCredit(ScreenOffCredit screenOffCredit)
        {
            var staticDataClient = new StaticDataRestClient();
            return await staticDataClient.PostLoockScreenWonCredit(screenOffCredit);
        }
    }
}
