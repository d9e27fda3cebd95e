using DalroTia.RestClients;
using System.Threading.Tasks;

namespace DalroTia.Interfaces
{
    /// <summary>
    /// Planets and subject badges of a child.
    /// </summary>
    public interface ICBadgetServices
    {
        Task<ResponseMessageObject> GetListPlanetSubjectasync(int idchild, int idsubject);
        Task<ResponseMessageObject> GetMainCreditPlanetsync(int idchild);
        Task<ResponseMessageObject> GetMainSubjectList(int idchild);
    }
}
