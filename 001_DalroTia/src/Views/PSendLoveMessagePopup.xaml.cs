using System;
using Rg.Plugins.Popup.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DalroTia.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PSendLoveMessagePopup : Rg.Plugins.Popup.Pages.PopupPage
    {
        public PSendLoveMessagePopup()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Runs when the drag handle is tapped.
        /// </summary>
        private async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            await Navigation.PopPopupAsync();
        }

        /// <summary>
        /// The view model bound above sends the text to the child clicked on the home page.
        /// </summary>
        private async void Send_Clicked(object sender, EventArgs e)
        {
            if (string.IsNullOrWhiteSpace(MessageEditor.Text))
                return;
            MessagingCenter.Send(MessageEditor.Text, "PSendLoveMessage");
            await Navigation.PopPopupAsync();
        }

        /// <summary>
        /// Each popup binds a new view model, which listens to the send message only while its popup is open.
        /// </summary>
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            MessagingCenter.Unsubscribe<string>(BindingContext, "PSendLoveMessage");
        }
    }
}
