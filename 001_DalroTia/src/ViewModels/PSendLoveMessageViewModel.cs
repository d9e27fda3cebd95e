/*
 * Sends a message to the child whose id is in StaticList.PChildClickedId each time a string is
 * published under "PSendLoveMessage" through MessagingCenter, using the published string as the
 * message text. The subscription is made in the constructor and belongs to this instance. The
 * service call's result is not inspected.
 */
using DalroTia.Interfaces;
using DalroTia.Models;
using DalroTia.Utils;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace DalroTia.ViewModels
{
    public class PSendLoveMessageViewModel : BaseViewModel
    {
        private readonly IAddChildServices addChildServices;

        #region Constructor
        public PSendLoveMessageViewModel(IAddChildServices addChildServices)
        {
            this.addChildServices = addChildServices;

            MessagingCenter.Subscribe<string>(this, "PSendLoveMessage", async (sender) =>
            {   
                await SendLoveMessage(sender);
            });
        }
        #endregion

        #region Methods
        /// Send Love Message API
        private async Task SendLoveMessage(string message)
        {
            await addChildServices.SendLoveMessage(new LoveMessageModel() { IdChild= StaticList.PChildClickedId, Message= message} );
        }

        #endregion
    }
}
