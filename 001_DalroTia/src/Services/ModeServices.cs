using DalroTia.Interfaces;
using DalroTia.RestClients;
using DalroTia.Services;
using System;
using System.Threading.Tasks;
using Unity;

namespace DalroTia.Services
{
    public class ModeServices : IModeServices
    {

        /// <summary>
        /// service method to get the list of all the mode of the app
        /// </summary>
        public async Task<ResponseMessageObject> GetAllModeApp(int childId)
        {
            // This parent-side client takes a child id, so the modes it returns are those offered
            // for that child.
            ParentRestClient parent_Rest = new ParentRestClient();
            return await parent_Rest.GetAllModeApp(childId);
        }


        /// <summary>
        /// sevice method to update the child mode in app
        /// </summary>
        public async Task<ResponseMessageObject> UpdateChildlModeApp(int childid, int modeApp)
        {
            // The child id goes first and the mode second; both are ints, so swapped arguments
            // still compile.
            ParentRestClient parent_rest = new ParentRestClient();
            return await parent_rest.UpdateModeChild(childid, modeApp);
        }
    }
}
