/*
 * Backs the galaxy detail page, which lists the child's main planets ordered by Order and points
 * IndexCurrennItem at the last locked one. It also offers a back button and a button that starts a
 * quiz session. The list is not loaded in the constructor. It is filled only when a string message
 * named "CGlobalEraViewModel" arrives, which runs GetInfo on the thread pool. GetInfo reads the
 * planets from the badge service for the child in Settings._childIdKey. The quiz command reads the
 * session and its questions from the SQLite service and places them in StaticList.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using DalroTia.Interfaces;
using DalroTia.Models;
using DalroTia.RestClients;
using DalroTia.Services;
using DalroTia.Utils;
using System.Linq;
using DalroTia.Views;
using System.Net;
using System.Windows.Input;
using Xamarin.Forms;

namespace DalroTia.ViewModels
{
    /// <summary>
    /// Class for galaxy detail
    /// </summary>
    public class CGalaxyDetailViewModel : BaseViewModel
    {
        #region Attribues
        private ObservableCollection<MainPlanet> _ListMainPlanet;
        /// <summary>
        /// Position in ListMainPlanet of the locked planet with the highest Order, set by GetInfo.
        /// </summary>
        private int _IndexCurrennItem;
        private readonly ICBadgetServices cBadgetServices;
        private readonly ISQLiteServices sQLiteServices;
        #endregion

        #region Commands

        #region Explorer Command
        /// <summary>
        /// explorer command
        /// </summary>
        public ICommand ExplorerCommand => new Command(ExplorerPageasync);

        /// <summary>
        /// Opens the quiz page only for a session that has exactly 20 questions; no question list or
        /// any other count shows the "no session" toast.
        /// </summary>
        async void ExplorerPageasync(object obj)
        {
            // A session id of 0 is taken to mean that no session is available.
            int sessionId = await sQLiteServices.ChooseChildSession();
            if (sessionId != 0)
            {
                List<Question> QuestionsSession = await sQLiteServices.GetChildQuestionsSession(sessionId);
                if (QuestionsSession != null && QuestionsSession.Count == 20)
                {
                    // The session id and questions are placed in StaticList before the questions
                    // page is created and shown.
                    StaticList.SessionId = sessionId;
                    StaticList.QuestionsSession = QuestionsSession;
                    await App.NavigateToPageWithLoading(new CQuestionsPage());
                }
                else
                {
                    App.ShowCustomToast("Nous n'avons pas de sessions de quizz disponibles pour l'instant", Color.White, Color.Red);
                }
            }
            else
            {
                App.ShowCustomToast("Nous n'avons pas de sessions de quizz disponibles pour l'instant", Color.White, Color.Red);
            }
        }


        #endregion

        #region Back Command
        /// <summary>
        /// left menu
        /// </summary>
        public ICommand LeftMenuCommand => new Command(ReturnAsync);

        async void ReturnAsync(object obj)
        {
            await Application.Current.MainPage.Navigation.PopAsync();
        }

        #endregion

        #endregion

        #region Properties

        public ObservableCollection<MainPlanet> ListMainPlanet
        {
            get => _ListMainPlanet;
            set
            {
                _ListMainPlanet = value;
                OnPropertyChanged(nameof(ListMainPlanet));
            }
        }
        public int IndexCurrennItem
        {
            get => _IndexCurrennItem;
            set
            {
                _IndexCurrennItem = value;
                OnPropertyChanged(nameof(IndexCurrennItem));
            }
        }


        #endregion

        #region Constructor
        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="cBadgetServices"></param>
        /// <param name="sQLiteServices"></param>
        public CGalaxyDetailViewModel(ICBadgetServices cBadgetServices, ISQLiteServices sQLiteServices)
        {
            this.cBadgetServices = cBadgetServices;
            this.sQLiteServices = sQLiteServices;

            // Sets the shared header to the title Galaxie with a left return-arrow icon.
            HeaderTitle = "Galaxie";
            IsVisibleIconMenuLeft = true;
            IconMenuLeft = "returnArrow.png";

            //Register event message
            MessagingCenter.Subscribe<string>(this, "CGlobalEraViewModel", (sender) =>
            {
                Task.Run(() => GetInfo());
            });
        }
        #endregion

        #region Methods
        async Task GetInfo()
        {
            ResponseMessageObject responseMessage = await cBadgetServices.GetMainCreditPlanetsync(Settings._childIdKey);
            // Any status other than OK, or a payload that is not a List<MainPlanet>, leaves the
            // current list unchanged.
            if (responseMessage.StatusCode==HttpStatusCode.OK)
            {
                List<MainPlanet> ListGlobalEra = responseMessage.MyObject as List<MainPlanet>;
                if (ListGlobalEra!=null)
                {
                    var myOrdredSource = ListGlobalEra.OrderBy(x => x.Order);
                    //Sort Item by order
                    ListMainPlanet = new ObservableCollection<MainPlanet>(myOrdredSource);

                    // Needs at least one locked planet, because Last throws when none is locked.
                    // With orders 1, 2 and 3 and the planets of order 2 and 3 locked, the chosen
                    // planet is order 3 and IndexCurrennItem becomes 2.
                    MainPlanet MainPlanetLockedInLast = ListMainPlanet.Where(x => x.IsLocked == true).OrderBy(x => x.Order).Last();
                    IndexCurrennItem = ListMainPlanet.IndexOf(MainPlanetLockedInLast);
                }
            }
        }
        #endregion
    }
}
