using DalroTia.RestClients;
using System.Threading.Tasks;

namespace DalroTia.Interfaces
{
    /// <summary>
    /// Run modes of a child (AutoPilot, Revision, Holiday).
    /// </summary>
    public interface IModeServices
    {
        Task<ResponseMessageObject> GetAllModeApp(int childId);
        Task<ResponseMessageObject> UpdateChildlModeApp(int childid, int modeApp);
    }
}
