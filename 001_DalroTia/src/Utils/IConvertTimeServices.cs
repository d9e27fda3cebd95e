/*
 * Declares asynchronous conversions between coin balances and app-access time, with inverses, plus
 * retrieval of time-configuration coefficients.
 */
using DalroTia.Models;
using System.Threading.Tasks;

namespace DalroTia.Utils
{
    public interface IConvertTimeServices
    {
        /// <summary>
        /// When omitted, showMessage is true.
        /// </summary>
        Task<FunTimeConvertMessage> CalculateTimeMinutes(double soldec, bool showMessage = true);
        Task<double> InversFunction(double timeaccessapp);
        Task<int> CalculateCoinsInverse(double timeaccessApp);
        Task<DayConfigDatetime> GetTimeConfigCoef();
    }
}
