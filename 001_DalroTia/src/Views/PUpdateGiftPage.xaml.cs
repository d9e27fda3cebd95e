
/*
 * Code-behind for a compiled XAML page that broadcasts a MessagingCenter message each time it is
 * constructed.
 */
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DalroTia.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PUpdateGiftPage : ContentPage
    {
        public PUpdateGiftPage()
        {
            InitializeComponent();
            // Only subscribers registered for string senders under the message name
            // "PUpdateGiftViewModel" receive this, with "FromIpdateGift" as the sender.
            MessagingCenter.Send<string>("FromIpdateGift", "PUpdateGiftViewModel");
        }
    }
}
