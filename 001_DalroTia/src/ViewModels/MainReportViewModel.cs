using DalroTia.Utils;
using System.Windows.Input;
using Xamarin.Forms;

namespace DalroTia.ViewModels
{
    /// <summary>
    /// Report page of one child: the education, behaviour and credit tabs and the period menu of
    /// PReportViewModel, under the parent header.
    /// </summary>
    public class MainReportViewModel : PReportViewModel
    {
        public ICommand LeftMenuCommand => new Command(async () => await Application.Current.MainPage.Navigation.PopAsync());

        public MainReportViewModel()
        {
            HeaderTitle = "Rapport";
            IsVisibleIconMenuLeft = true;
            IconMenuLeft = "returnArrow.png";
            // The page opens on the weekly education view, which loads the period chosen here.
            StaticList.LabelChoice = "W";
        }
    }
}
