using DalroTia.RestClients;
using System.Threading.Tasks;

namespace DalroTia.Interfaces
{
    /// <summary>
    /// The children and the profile of a parent.
    /// </summary>
    public interface IGetChildByParent
    {
        Task<ResponseMessageObject> GetChildListByIdParent(long parentid);
        Task<ResponseMessageObject> GetParentInfo(long parentid);
    }
}
