using DalroTia.Utils;
using System.Windows.Input;
using Xamarin.Forms;

namespace DalroTia.ViewModels
{
    /// <summary>
    /// Report tab host: tab 0 is education, tab 1 behaviour. Opening a tab asks its view to load.
    /// </summary>
    public class MainReportViewModel : BaseViewModel
    {
        int _SelectedViewModelIndex;
        public int SelectedViewModelIndex
        {
            get { return _SelectedViewModelIndex; }
            set
            {
                _SelectedViewModelIndex = value;
                MessagingCenter.Send("From MainReport", value == 0 ? "ReportEducationView" : "ReportComportementView");
                OnPropertyChanged(nameof(SelectedViewModelIndex));
            }
        }

        public ICommand LeftMenuCommand => new Command(async () => await Application.Current.MainPage.Navigation.PopAsync());

        public MainReportViewModel()
        {
            HeaderTitle = "Rapport";
            IsVisibleIconMenuLeft = true;
            IconMenuLeft = "returnArrow.png";
        }
    }
}
