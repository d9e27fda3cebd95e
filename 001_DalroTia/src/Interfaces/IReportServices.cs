using DalroTia.RestClients;
using System.Threading.Tasks;

namespace DalroTia.Interfaces
{
    /// <summary>
    /// Report figures of a child; the string is the period, the int the child id.
    /// </summary>
    public interface IReportServices
    {
        Task<ResponseMessageObject> GetAvarageTotal(string ChoicePeriod, int idChild);
        Task<ResponseMessageObject> GetAvaragePrograms(string ChoicePeriod, int idChild);
        Task<ResponseMessageObject> GetMaxDefLevel(int idChild);
        Task<ResponseMessageObject> GetSuccExercices(int idChild);
        Task<ResponseMessageObject> GetLeastPrograms(int idChild);
        Task<ResponseMessageObject> GetTestAchieved(string PeriodChoice, int idChild);
        Task<ResponseMessageObject> GetAverageBySchoolYear(string PeriodChoice, int idChild);
        Task<ResponseMessageObject> GetChallenge(string PeriodChoice, int idChild);
        Task<ResponseMessageObject> GetGoodBehavior(string PeriodChoice, int idChild);
        Task<ResponseMessageObject> GetGiftCount(string PeriodChoice, int idChild);
        Task<ResponseMessageObject> GetCreditEarnead(string PeriodChoice, int idChild);
        Task<ResponseMessageObject> GetBalance(string PeriodChoice, int idChild);
    }
}
