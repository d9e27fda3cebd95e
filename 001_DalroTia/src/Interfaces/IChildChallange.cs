using DalroTia.RestClients;
using System.Threading.Tasks;

namespace DalroTia.Interfaces
{
    /// <summary>
    /// Read-only challenge lists of a child.
    /// </summary>
    public interface IChildChallange
    {
        Task<ResponseMessageObject> GetCReceived(int idchild);
        Task<ResponseMessageObject> GetCArchived(int idchild);
    }
}
