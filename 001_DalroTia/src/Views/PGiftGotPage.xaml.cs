/*
 * Content view that announces each of its constructions through MessagingCenter.
 */
using DalroTia.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DalroTia.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PGiftGotPage : ContentView
    {
        public PGiftGotPage()
        {
            InitializeComponent();
            // The sender type is string, so subscribers must listen on string for message
            // "PGiftGotPage".
            MessagingCenter.Send("From MainGift",
             "PGiftGotPage");
        }
    }
}
