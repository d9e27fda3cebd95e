using DalroTia.RestClients;
using System.Threading.Tasks;

namespace DalroTia.Interfaces
{
    /// <summary>
    /// Child home data, challenges, averages and current planet.
    /// </summary>
    public interface ICGetChild
    {
        Task<ResponseMessageObject> GetChildHomeById(int childP);
        Task<ResponseMessageObject> GetListChallangeChild(int idchild);
        Task<ResponseMessageObject> GetAvaragePrograms(string ChoicePeriod, int idChild);
        Task<ResponseMessageObject> GetAvarageTotal(string ChoicePeriod, int idChild);
        Task<ResponseMessageObject> GetActualGlobalPlanet(int idchild);
    }
}
