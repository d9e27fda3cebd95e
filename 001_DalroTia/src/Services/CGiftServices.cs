using System;
using System.Threading.Tasks;
using DalroTia.Interfaces;
using DalroTia.RestClients;
using DalroTia.Services;
using Unity;

namespace DalroTia.Services
{
    /// <summary>
    /// Service for all gift ralated opeation for child
    /// </summary>
    public class CGiftServices : IChildGift
    {
        //to get the list of the gifts
        public async Task<ResponseMessageObject> GetListGift(int idchild)
        {
            // A new rest client is built on every call and not kept, so the service holds no state
            // between requests and each call stands alone.
            ChildRestClient child_Rest = new ChildRestClient();
            return await child_Rest.GetGifByIdChild(idchild);
        }

        //to get received gift
        public async Task<ResponseMessageObject> GetSentReceivedByIdChild(int childid)
        {
            // Asks for gifts the child sent and received, which is a different server call from
            // the plain gift list above.
            ChildRestClient child_Rest = new ChildRestClient();
            return await child_Rest.GetSentReceivedGiftsByIdChild(childid);
        }

        //to get the give got Won  gift 
        public async Task<ResponseMessageObject> GetGotWonByIdChild(int childid)
        {
            // Won gifts come from their own call, apart from the sent and received list.
            ChildRestClient child_Rest = new ChildRestClient();
            return await child_Rest.GetGotWonGiftsByIdChild(childid);
        }

        //to get the given child gift 
        public async Task<ResponseMessageObject> GetTakeGift(int idgift)
        {
            // This takes a gift id, not a child id, so the caller must pass the id of the gift
            // being taken.
            ChildRestClient child_Rest = new ChildRestClient();
            return await child_Rest.TakeGiftChild(idgift);
        }
        //to negociate the gift 
        public async Task<ResponseMessageObject> NegociateValueGift(int walletvalue, int idgift)
        {
            // Argument order matters: the wallet value goes first and the gift id second, both as
            // plain ints, so swapping them still compiles.
            ChildRestClient child_Rest = new ChildRestClient();
            return await child_Rest.NegociateGiftValue(walletvalue,idgift);
        }
    }
}
