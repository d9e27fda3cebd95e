using DalroTia.Interfaces;
using DalroTia.Models;
using DalroTia.RestClients;
using System;
using System.Threading.Tasks;

namespace DalroTia.Services
{
    public class CQuestionService : ICQuestionServices
    {
        /// <summary>
        /// Get the question answer by child in that session
        /// </summary>
        public async Task<ResponseMessageObject> GetQuestionSessionByChild(int idchild)
        {
            // Returns the questions the child answered in the current session, while the call
            // below lists all of that child's sessions.
            ChildRestClient child_Rest = new ChildRestClient();
            return await child_Rest.GetQuestionSessionByIdChild(idchild);
        }

        /// <summary>
        /// Get all the  sesssion  by child
        /// </summary>
        public async Task<ResponseMessageObject> GetSessionsByChild(int idchild)
        {
            // The same child id returns every session, not only the current one.
            ChildRestClient child_Rest = new ChildRestClient();
            return await child_Rest.GetSessionsByIdChild(idchild);
        }

        /// <summary>
        /// post the result of the question answer by child
        /// </summary>
        public async Task<ResponseMessageObject> GPostAnswersChild(SessionResponseChild responseQuestionChild)
        {
            // The whole answer object is posted as given; the service does not check it first.
            ChildRestClient child_Rest = new ChildRestClient();
            return await child_Rest.PostResponseChildasync(responseQuestionChild);
        }
    }
}
