using FFImageLoading.Forms;
using DalroTia.Models;
using DalroTia.Superclass;
using DalroTia.Superclass.SuperLabel;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DalroTia.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PHomePage : ContentPage
    {
    }
}
