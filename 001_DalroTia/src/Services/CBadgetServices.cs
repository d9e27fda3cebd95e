/*
 * Sends the child's badge and planet queries to a new ChildRestClient on each call and returns its
 * response object unchanged. The planet list for a subject needs both the child id and the subject
 * id; the other two queries need only the child id.
 */
using DalroTia.Interfaces;
using DalroTia.RestClients;
using DalroTia.Utils;
using System;
using System.Threading.Tasks;

namespace DalroTia.Services
{
    public class CBadgetServices : ICBadgetServices
    {
        public async Task<ResponseMessageObject> GetListPlanetSubjectasync(int idchild, int idsubject)
        {
            var rest = new ChildRestClient();
            return await rest.GetListPlanetSubject(idchild, idsubject);

        }

        public async Task<ResponseMessageObject> GetMainCreditPlanetsync(int idchild)
        {
            var rest = new ChildRestClient();
            return await rest.GetMainPlanet(idchild);

        }

        public async Task<ResponseMessageObject> GetMainSubjectList(int idchild)
        {
            var rest = new ChildRestClient();
            return await rest.GetMainSubjectList(idchild);

        }
    }
}
