using DalroTia.Models;
using DalroTia.Services;
using DalroTia.Utils;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace DalroTia.ViewModels
{
    /// <summary>
    /// Quiz over the session chosen before the page opened (StaticList.SessionId and
    /// QuestionsSession): one question at a time, one tap per answer. After the last answer the
    /// answers are stored, the credit is added and the session leaves the device.
    /// </summary>
    public class CQuestionViewModel : BaseViewModel
    {
        #region Services
        private readonly ISQLiteServices sQLiteServices;
        private readonly IWatchDogServices watchDogServices;
        #endregion

        #region attributes
        private readonly List<Question> questions = StaticList.QuestionsSession ?? new List<Question>();
        private readonly List<Answer> answers = new List<Answer>();
        private readonly DateTime startTime = DateTime.Now;
        private int index;
        private int correctAnswers;
        #endregion

        #region Constructor
        public CQuestionViewModel(ISQLiteServices sQLiteServices, IWatchDogServices watchDogServices)
        {
            this.sQLiteServices = sQLiteServices;
            this.watchDogServices = watchDogServices;

            HeaderTitle = "Quiz";
            IsVisibleIconMenuLeft = true;
            IconMenuLeft = "returnArrow.png";
            ShowQuestion();
        }
        #endregion

        #region Commands
        public ICommand AnswerCommand => new Command<Proposition>(AnswerAsync);

        // Leaving before the end keeps the session on the device for a later try.
        public ICommand LeftMenuCommand => new Command(async () => await Application.Current.MainPage.Navigation.PopAsync());
        #endregion

        #region Properties
        Question currentQuestion;
        public Question CurrentQuestion
        {
            get => currentQuestion;
            set
            {
                currentQuestion = value;
                OnPropertyChanged(nameof(CurrentQuestion));
            }
        }

        string questionNumberText;
        public string QuestionNumberText
        {
            get => questionNumberText;
            set
            {
                questionNumberText = value;
                OnPropertyChanged(nameof(QuestionNumberText));
            }
        }

        bool isFinished;
        public bool IsFinished
        {
            get => isFinished;
            set
            {
                isFinished = value;
                OnPropertyChanged(nameof(IsFinished));
            }
        }
        #endregion

        #region Methods
        private void ShowQuestion()
        {
            if (index < questions.Count)
            {
                CurrentQuestion = questions[index];
                QuestionNumberText = string.Format("Question {0}/{1}", index + 1, questions.Count);
            }
        }

        private async void AnswerAsync(Proposition proposition)
        {
            if (proposition == null || IsFinished || IsBusy)
                return;

            answers.Add(new Answer { IdQuestion = CurrentQuestion.Id, IdProposition = proposition.Id, IsCorrect = proposition.IsCorrect });
            if (proposition.IsCorrect)
                correctAnswers++;

            index++;
            if (index < questions.Count)
                ShowQuestion();
            else
                await FinishAsync();
        }

        private async Task FinishAsync()
        {
            IsBusy = true;
            try
            {
                // The bonus compares the score with the child's average (0..1) in the subject.
                int idSubject = questions.Count > 0 ? questions[0].IdSubjectParent : 0;
                AveragePrograms average = await sQLiteServices.GetChildAverageBySubject(idSubject);
                int credit = Convert.ToInt32(CalculationsServices.CalculateCreditQcm(correctAnswers, average != null ? average.AveragePerc : 0));

                StaticList.NbrCorrectQuestions = correctAnswers;
                StaticList.TimeSpantQuestions = (DateTime.Now - startTime).ToString(@"mm\:ss");
                StaticList.CreditQcmWon = credit;
                // The result shows before anything is stored.
                MessagingCenter.Send("CQuestionViewModel", "CResultQuestionViewModel");
                IsFinished = true;

                // From the saved answers to the end of their push, no home sync reads or clears them.
                SubjectPlanetInfo planet = null;
                await StaticList.SyncGate.WaitAsync();
                try
                {
                    await sQLiteServices.InsertChildResponsesSession(new SessionResponseChild
                    {
                        IdChild = Settings._childIdKey,
                        IdSession = StaticList.SessionId,
                        IdSubject = idSubject,
                        DateCreation = DateTime.Now,
                        Answers = answers
                    });
                    if (credit > 0)
                    {
                        await sQLiteServices.UpdateChildCredit(Settings._childIdKey, credit, true);
                        StaticList.ChildBalance += credit;
                    }
                    // A session is played once, so it leaves the device with its questions.
                    await sQLiteServices.DeleteChildSessionsWithQuestions(StaticList.SessionId);

                    // When online the answers go to the server at once.
                    if (Connectivity.NetworkAccess == NetworkAccess.Internet)
                        planet = await watchDogServices.PushServerChildSessionResponses();
                }
                finally
                {
                    StaticList.SyncGate.Release();
                }
                // A planet won is shown.
                if (planet != null)
                {
                    StaticList.subjectPlanetInfo = planet;
                    await NavigateToPopupPage(new Views.PopUpAnimation.PlanetQuestionPopUp());
                }
            }
            catch (Exception ex)
            {
                ExceptionsMsgs.DisplayMsg(ex.Message, GetType().Name);
            }
            IsBusy = false;
        }
        #endregion
    }
}
