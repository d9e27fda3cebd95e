using DalroTia.Models;
using DalroTia.RestClients;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace DalroTia.Interfaces
{
    /// <summary>
    /// Run-time slots of a child and the upload of earned time and screen-off credit.
    /// </summary>
    public interface ITimeConfigServices
    {
        Task<ResponseMessageObject> GetTimeConfigByIdChild(int idchild, string timetype);
        Task<ResponseMessageObject> PostLoockScreenWonCredit(OfflineCredit screenOffCredit);
        Task<ResponseMessageObject> UpdateTimeConfig(List<DayConfigUpdate> daysConfigUpdate);
        Task<ResponseMessageObject> UpdateTimeWon(TimeWonChild timeWonChild);
    }
}
