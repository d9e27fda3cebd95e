/*
 * Exposes the coins and time spent, read once from Settings when the view model is built, as
 * bindable properties.
 */
using DalroTia.Interfaces;
using DalroTia.Utils;

namespace DalroTia.ViewModels
{
    public class CFunTimeGoBackPopupViewModel : BaseViewModel
    {
        int creditSpent = Settings._CoinsSpend;
        int timeSpent = Settings._TimeSpend;

        public int CreditSpent { get => creditSpent; set { creditSpent = value; OnPropertyChanged(nameof(CreditSpent)); } }
        public int TimeSpent { get => timeSpent; set { timeSpent = value; OnPropertyChanged(nameof(TimeSpent)); } }
    }
}
