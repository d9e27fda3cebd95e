using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DalroTia.Views {
    
    
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PPinCodePage : Xamarin.Forms.ContentPage {
        
        public PPinCodePage() {
            this.InitializeComponent();
        }
        
        private async void OpenInfoPopup(object sender, System.EventArgs e) {
            await App.NavigateToPopupPage(new DalroTia.Views.PopUpAnimation.CodePinInfoPopup());
        }
    }
}
