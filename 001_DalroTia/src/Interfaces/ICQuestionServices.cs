using DalroTia.Models;
using DalroTia.RestClients;
using System.Threading.Tasks;

namespace DalroTia.Interfaces
{
    /// <summary>
    /// Quiz sessions of a child and the upload of its answers.
    /// </summary>
    public interface ICQuestionServices
    {
        Task<ResponseMessageObject> GetSessionsByChild(int idchild);
        Task<ResponseMessageObject> GPostAnswersChild(SessionResponseChild responseQuestionChild);
    }
}
