using DalroTia.Models;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace DalroTia.RestClients
{
    /// <summary>
    /// Report figures of one child; the period is "D", "W", "M" or "A" (day, week, month, all time).
    /// </summary>
    public class ReportrestClient : BaseRestClient
    {
        /// <summary>
        /// Number of weakest subjects asked for by GetLeastPrograms.
        /// </summary>
        private const int leastProgramsCount = 3;

        public Task<ResponseMessageObject> GetAvarageTotal(string ChoicePeriod, int idChild)
            => GetAsync<AverageTotal>(string.Format(ApiConfig.getReportAverage, idChild, ChoicePeriod));

        public Task<ResponseMessageObject> GetAvaragePograms(string ChoicePeriod, int idChild)
            => GetAsync<List<AveragePrograms>>(string.Format(ApiConfig.getReportAverageProgram, idChild, ChoicePeriod));

        public Task<ResponseMessageObject> GetMaxDifLevel(int idChild)
            => GetAsync<int>(ApiConfig.getReportMaxDifficultyLevel + idChild);

        public Task<ResponseMessageObject> GetSuccExercies(int idChild)
            => GetAsync<int>(ApiConfig.getReportSucceededExercices + idChild);

        public Task<ResponseMessageObject> GetLeastPrograms(int idChild)
            => GetAsync<List<LeastPrograms>>(string.Format(ApiConfig.getReportSubjectsToReview, idChild, leastProgramsCount));

        public Task<ResponseMessageObject> GetTestAchieved(string PeriodChoice, int idChild)
            => GetAsync<int>(string.Format(ApiConfig.getReportTestAchieved, idChild, PeriodChoice));

        public Task<ResponseMessageObject> GetAverageBySchoolYear(string PeriodChoice, int idChild)
            => GetAsync<List<AverageComparison>>(string.Format(ApiConfig.getReportAverageBySchoolYear, idChild, PeriodChoice));

        public Task<ResponseMessageObject> GetChallanges(string PeriodChoice, int idChild)
            => GetAsync<int>(string.Format(ApiConfig.getReportChallengesCount, idChild, PeriodChoice));

        public Task<ResponseMessageObject> GetGoodBehavior(string PeriodChoice, int idChild)
            => GetAsync<int>(string.Format(ApiConfig.getReportGoodBehaviorMarks, idChild, PeriodChoice));

        public Task<ResponseMessageObject> GetGiftCount(string PeriodChoice, int idChild)
            => GetAsync<int>(string.Format(ApiConfig.getReportGiftCount, idChild, PeriodChoice));

        public Task<ResponseMessageObject> GetCreditEarned(string PeriodChoice, int idChild)
            => GetAsync<int>(string.Format(ApiConfig.getReportCreditGotCount, idChild, PeriodChoice));

        public Task<ResponseMessageObject> GetCreditGotValueBy(string PeriodChoice, int idChild)
            => GetAsync<int>(string.Format(ApiConfig.getReportCreditGotValue, idChild, PeriodChoice));
    }
}
