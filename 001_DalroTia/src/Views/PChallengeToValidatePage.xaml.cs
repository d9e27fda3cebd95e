/*
 * Content view that loads its XAML layout, then announces its creation through MessagingCenter.
 */
using System;
using System.Linq;
using DalroTia.ViewModels;
using DalroTia.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DalroTia.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PChallengeToValidatePage : ContentView
    {
        public PChallengeToValidatePage()
        {
            InitializeComponent();
            // Only subscribers registered for sender type String and this message name receive it;
            // the first argument is the sender.
            MessagingCenter.Send<String>("from MainChallenge", "PChallengeToValidatePage");
        }
    }
}
