/*
 * Backs the galaxy page. It loads the child's main planets once, when the view model is
 * constructed, and exposes them as MainPlanets. It also opens the galaxy detail view and starts a
 * quiz session. Loading calls the badge service with Settings._childIdKey on the thread pool, so
 * MainPlanets stays null until the reply arrives. The quiz command applies the same session rule
 * as the detail page and hands the session on through StaticList.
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
using DalroTia.Views;
using System.Windows.Input;
using Xamarin.Forms;
using System.Net;

namespace DalroTia.ViewModels
{
    /// <summary>
    /// Class page galaxy
    /// </summary>
    public class CGalaxyViewModel : BaseViewModel
    {
        #region Attributes
        /// <summary>
        /// Badge service that supplies the main planets; unlike the SQLite service, this field is
        /// public.
        /// </summary>
        public readonly ICBadgetServices _ICBadgetServices;
        private readonly ISQLiteServices sQLiteServices;
        private ObservableCollection<MainPlanet> _MainPlanets;
        #endregion

        #region Commands

        #region Click explorer command
        /// <summary>
        /// explorer command
        /// </summary>
        public ICommand ExplorerCommand => new Command(ExplorerPageasync);




        #endregion

        #region Show detail command
        /// <summary>
        /// show detail command
        /// </summary>
        public ICommand ShowDetailCommand => new Command(GlobalEraClickasync);



        #endregion
        #endregion

        #region Properties


        #region the all collection of my main planets
        public ObservableCollection<MainPlanet> MainPlanets
        {
            get { return _MainPlanets; }
            set
            {
                _MainPlanets = value;
                OnPropertyChanged(nameof(MainPlanets));
            }
        }
        #endregion

        #endregion

        #region Constructor
        public CGalaxyViewModel(ICBadgetServices cBadgetServices, ISQLiteServices sQLiteServices)
        {

            _ICBadgetServices = cBadgetServices;
            this.sQLiteServices = sQLiteServices;
            //Get main planets in the server
            Task.Run(() => GetInfo());


        }
        #endregion

        #region Methods
        /// <summary>
        /// method to get the main planets of the child
        /// </summary>
        async Task GetInfo()
        {
            try
            {
                ResponseMessageObject responseMessage = await _ICBadgetServices.GetMainCreditPlanetsync(Settings._childIdKey);
                if (responseMessage.StatusCode == HttpStatusCode.OK)
                {
                    // Planets keep the order the server returned; there is no sort by Order as on
                    // the detail page.
                    List<MainPlanet> ListGlobalEra = responseMessage.MyObject as List<MainPlanet>;
                    MainPlanets = new ObservableCollection<MainPlanet>(ListGlobalEra);
                }
            }
            catch (Exception ex)
            {
                // Any exception, including one from the service call, is shown through
                // ExceptionsMsgs with this class name, and MainPlanets keeps its earlier value.
                ExceptionsMsgs.DisplayMsg(ex.Message, GetType().Name);
            }
        }

        async void ExplorerPageasync(object obj)
        {
            // A session id of 0 means no session was chosen.
            int sessionId = await sQLiteServices.ChooseChildSession();
            if (sessionId != 0)
            {
                List<Question> QuestionsSession = await sQLiteServices.GetChildQuestionsSession(sessionId);
                // Same rule as on the detail page: exactly 20 questions open the quiz; no list or
                // any other count shows the toast.
                if (QuestionsSession != null && QuestionsSession.Count == 20)
                {
                    // Stored before navigation, so both values are set when the questions page is
                    // created.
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


        async void GlobalEraClickasync(object obj)
        {
            // Uses the base class navigation. The detail page's list is filled only when its
            // "CGlobalEraViewModel" message arrives.
            await NavigateToPageWithLoading(new CGalaxyDetailView());
        }
        #endregion
    }
}
