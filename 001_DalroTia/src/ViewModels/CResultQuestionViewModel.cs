using DalroTia.Utils;
using System.Windows.Input;
using Xamarin.Forms;

namespace DalroTia.ViewModels
{
    /// <summary>
    /// Result of the quiz just played, read from StaticList when the quiz sends
    /// "CResultQuestionViewModel".
    /// </summary>
    public class CResultQuestionViewModel : BaseViewModel
    {
        public CResultQuestionViewModel()
        {
            MessagingCenter.Subscribe<string>(this, "CResultQuestionViewModel", sender =>
            {
                NbrCorrectQuestions = StaticList.NbrCorrectQuestions;
                TimeSpantQuestions = StaticList.TimeSpantQuestions;
                CreditQcmWon = StaticList.CreditQcmWon;
            });
        }

        int nbrCorrectQuestions;
        public int NbrCorrectQuestions { get => nbrCorrectQuestions; set { nbrCorrectQuestions = value; OnPropertyChanged(nameof(NbrCorrectQuestions)); } }
        string timeSpantQuestions;
        public string TimeSpantQuestions { get => timeSpantQuestions; set { timeSpantQuestions = value; OnPropertyChanged(nameof(TimeSpantQuestions)); } }
        int creditQcmWon;
        public int CreditQcmWon { get => creditQcmWon; set { creditQcmWon = value; OnPropertyChanged(nameof(CreditQcmWon)); } }

        // Back to the child home tab, which reloads the new balance, wherever the quiz was started.
        public ICommand ReturnHomeCommand => new Command(async () =>
        {
            await Application.Current.MainPage.Navigation.PopToRootAsync();
            MessagingCenter.Send("0", "CHomeMainPageIndex");
        });
    }
}
