using DalroTia.Interfaces;
using DalroTia.Utils;
using System;
using System.Net;
using System.Windows.Input;
using Xamarin.Forms;

namespace DalroTia.ViewModels
{
    /// <summary>
    /// Deletes the child chosen in the child menu (StaticList.ChildItemClicked).
    /// </summary>
    public class DeleteChildViewModel : BaseViewModel
    {
        private readonly IAddChildServices addChildServices;

        public string ChildName => StaticList.ChildItemClicked?.FullName;
        public string ChildPhoto => StaticList.ChildItemClicked?.Photo;

        public ICommand DeleteCommand => new Command(DeleteChildAsync);
        public ICommand CancelCommand => new Command(ClosePopUp);

        public DeleteChildViewModel(IAddChildServices addChildServices)
        {
            this.addChildServices = addChildServices;
        }

        private async void DeleteChildAsync()
        {
            // IsBusy blocks a second tap while a delete is running. Without a chosen child there
            // is nothing to delete.
            if (IsBusy || StaticList.ChildItemClicked == null)
                return;
            IsBusy = true;
            try
            {
                var response = await addChildServices.DeleteChildParent(StaticList.ChildItemClicked.Id);
                if (response.StatusCode == HttpStatusCode.OK)
                {
                    // Subscribers of "PHomePage" are told before the popup closes. On any status
                    // other than OK the popup stays open.
                    MessagingCenter.Send("FromDeleteChild", "PHomePage");
                    await ClosePopUpAsync();
                }
            }
            catch (Exception ex)
            {
                ExceptionsMsgs.DisplayMsg(ex.Message, GetType().Name);
            }
            // This is also reached after an error, so the button works again.
            IsBusy = false;
        }
    }
}
