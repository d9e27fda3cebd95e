using DalroTia.Utils;

namespace DalroTia.ViewModels
{
    /// <summary>
    /// Values are read from Settings once, at construction; the popup's close handler zeroes them.
    /// </summary>
    public class CScrenOffLinePopupViewModel : BaseViewModel
    {
        int timeMinutes = Settings._TimeOffLine;
        int creditWon = Settings._CoinsWonOffLine;

        public int TimeMinutes { get => timeMinutes; set { timeMinutes = value; OnPropertyChanged(nameof(TimeMinutes)); } }
        public int CreditWon { get => creditWon; set { creditWon = value; OnPropertyChanged(nameof(CreditWon)); } }
    }
}
