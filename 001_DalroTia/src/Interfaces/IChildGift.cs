using DalroTia.RestClients;
using System.Threading.Tasks;

namespace DalroTia.Interfaces
{
    /// <summary>
    /// Child-side gift lists and actions.
    /// </summary>
    public interface IChildGift
    {
        Task<ResponseMessageObject> GetListGift(int idchild);
        Task<ResponseMessageObject> GetSentReceivedByIdChild(int childid);
        Task<ResponseMessageObject> GetGotWonByIdChild(int childid);
        Task<ResponseMessageObject> GetTakeGift(int idgift);
        Task<ResponseMessageObject> NegociateValueGift(int walletvalue, int idgift);
    }
}
