using DalroTia.Models;
using DalroTia.RestClients;
using System.Threading.Tasks;

namespace DalroTia.Interfaces
{
    /// <summary>
    /// Free credits a parent gives a child.
    /// </summary>
    public interface IAddCreditServices
    {
        Task<ResponseMessageObject> AddCredit(Credit credit);
    }
}
