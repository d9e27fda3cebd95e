using DalroTia.Models;
using DalroTia.RestClients;
using System.Threading.Tasks;

namespace DalroTia.Interfaces
{
    /// <summary>
    /// Parent-side child management: cursus list, creation, edit, removal and love messages.
    /// </summary>
    public interface IAddChildServices
    {
        Task<ResponseMessageObject> GetListCursusYear();
        Task<ResponseMessageObject> AddChild(Child child);
        Task<ResponseMessageObject> UpdateChild(ChildUpdate childUpdate);
        Task<ResponseMessageObject> DeleteChildParent(int idchild);
        Task<ResponseMessageObject> SendLoveMessage(LoveMessageModel loveMessage);
    }
}
