using System;
using System.Threading.Tasks;
using DalroTia.Interfaces;
using DalroTia.RestClients;

namespace DalroTia.Services
{
    /// <summary>
    /// Parent servies
    /// </summary>
    public class ParentChildServices : IGetChildByParent
    {
        /// <summary>
        /// Service method to get the list of child by id of the parent 
        /// </summary>
        public async Task<ResponseMessageObject> GetChildListByIdParent(long parentid)
        {
            // Parent ids here are long, while child ids elsewhere are int.
            ParentRestClient parent_Rest = new ParentRestClient();
            return await parent_Rest.GetChildByIdParent(parentid);
        }

        /// <summary>
        /// service method to get the parent information by the id of the parent
        /// </summary>
        public async Task<ResponseMessageObject> GetParentInfo(long parentid)
        {
            // A new client per call, so parent info is never cached in this layer.
            ParentRestClient parent_Rest = new ParentRestClient();
            return await parent_Rest.GetParentInfo(parentid);
        }
    }
}
