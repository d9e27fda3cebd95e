using DalroTia.Models;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace DalroTia.RestClients
{
    /// <summary>
    /// Reference data (programs, subjects, school years, app limits, phone permissions) and the
    /// child's subject settings.
    /// </summary>
    public class StaticDataRestClient : BaseRestClient
    {
        /// <summary>
        /// The child id is appended straight onto the endpoint path, so
        /// ApiConfig.getProgramsByChild has to end where the id belongs.
        /// </summary>
        public Task<ResponseMessageObject> GetAllPrograms(int childId)
            => GetAsync<ChildSubjects>(ApiConfig.getProgramsByChild + childId);

        public Task<ResponseMessageObject> GetCursuswithYear()
            => GetAsync<List<CursusYear>>(ApiConfig.getCursusAndSchoolYears);

        public Task<ResponseMessageObject> GetListSubjectBySelectedProgram(SelectedPrograms selectedPrograms)
            => PostAsync<List<Program>>(ApiConfig.getFiltredSubjects, selectedPrograms);

        public Task<ResponseMessageObject> PostConfigSubject(ConfigSubjects configSubjects)
            => PostAsync<bool>(ApiConfig.saveConfigSubjects, configSubjects);

        public Task<ResponseMessageObject> GetMaxValueAppConfig()
            => GetAsync<ConfigMaxValue>(ApiConfig.getMaxValueAppConfig);

        /// <summary>
        /// Same path rule as GetAllPrograms, with the phone id appended to the end of the endpoint.
        /// </summary>
        public Task<ResponseMessageObject> GetAndroidPermissionConfig(int idPhone)
            => GetAsync<List<AndroidPermission>>(ApiConfig.getAndroidPermissionConfig + idPhone);

        /// <summary>
        /// The server's bool answer comes back inside the ResponseMessageObject; callers read the
        /// StatusCode to learn the outcome.
        /// </summary>
        public Task<ResponseMessageObject> PostLoockScreenWonCredit(ScreenOffCredit screenOffCredit)
            => PostAsync<bool>(ApiConfig.SendLoockScreenCreditWon, screenOffCredit);
    }
}
