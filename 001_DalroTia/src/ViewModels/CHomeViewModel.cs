/*
 * Runs the child's home screen. A reload starts from any string sent under "CHomePage". GetInfo
 * then runs on a worker task: when online it pushes device records and pulls server data while
 * holding the shared StaticList.SyncGate, then reads the local child record into bindable
 * properties. It also sends "CMainGift" and "CProfileViewModel" so the gift and profile view
 * models pick up the same record. After GetInfo returns, up to three popups may open in turn.
 * Commands open pages or popups, and several hand their data over through StaticList fields set
 * just before navigating.
 */
using DalroTia.Interfaces;
using DalroTia.Models;
using DalroTia.RestClients;
using DalroTia.Services;
using DalroTia.Utils;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace DalroTia.ViewModels
{
    /// <summary>
    /// Home screen view model for the child: when online, syncs the local data with the server;
    /// then loads the child record from local storage, then
    /// averages and time mode, and fetches challenges and gifts only when online.
    /// </summary>
    public class CHomeViewModel : BaseViewModel
    {
        #region Services
        /// <summary>
        /// Injected through the constructor: cGetChild and childGift serve the network lists,
        /// sQLiteServices the stored child data, and watchDogServices the push and pull steps of
        /// the online sync.
        /// </summary>
        private readonly ICGetChild cGetChild;
        private readonly IChildGift childGift;
        private readonly ISQLiteServices sQLiteServices;
        private readonly IConvertTimeServices convertTimeServices;
        private readonly Services.IWatchDogServices watchDogServices;
        #endregion
        public CHomeViewModel(ICGetChild cGetChild, IChildGift childGift , ISQLiteServices sQLiteServices, IConvertTimeServices convertTimeServices, Services.IWatchDogServices watchDogServices)
        {
            this.cGetChild = cGetChild;
            this.childGift = childGift;
            this.sQLiteServices = sQLiteServices;
            this.convertTimeServices = convertTimeServices;
            this.watchDogServices = watchDogServices;

            // Any string sent under "CHomePage" reloads the screen, including the one
            // ReloadDataAsync sends. Task.Run lets the sender return at once without waiting for
            // the reload or the popups.
            MessagingCenter.Subscribe<string>(this, "CHomePage", sender =>
            {
                Task.Run(async () =>
                {
                    await GetInfo();

                    // Both the coins and the time spent must be above zero for the fun-time popup,
                    // so a zero in either skips it. Each popup is awaited, so they open one after
                    // another in this order.
                    if (Settings._CoinsSpend > 0 && Settings._TimeSpend > 0)
                    {
                        await NavigateToPopupPage(new Views.BottomPopup.CFunTimeHomePopup());
                    }
                    // Same rule for the offline popup: both the offline coins and the offline time
                    // must be positive.
                    if(Settings._CoinsWonOffLine > 0 && Settings._TimeOffLine > 0)
                    {
                        await NavigateToPopupPage(new Views.BottomPopup.CScrenOffLinePopup());
                    }
                    // The free credit popup shows only for a non-zero credit id that differs from
                    // the last id the child saw. This runs after GetInfo, so ChildParent is
                    // already the freshly loaded record, if one is stored.
                    if (ChildParent != null && !string.IsNullOrEmpty(ChildParent.LastFreeCredit) && ChildParent.LastFreeCreditId != 0 
                        && ChildParent.LastFreeCreditId != Settings._LastFreeCreditSeenId)
                    {
                        await NavigateToPopupPage(new Views.BottomPopup.CFreeCreditPopup());
                    }
                });
            });


            // This message reloads only the challenge list, with no sync and no local reads.
            MessagingCenter.Subscribe<string>(this, "CHomeChallengePage", sender =>
            {               
                GetChallenges();
            });
        }
        #region Command
        /// <summary>
        /// Each getter builds a new Command on every read, so a binding keeps whichever instance it
        /// read.
        /// </summary>
        public ICommand SwitchStatusCommand => new Command(ConvertSold);
        public ICommand ReloadDataCommand => new Command(ReloadDataAsync);
        public ICommand ViewAllChallengeCommand => new Command(ViewAllChallengeasync);
        public ICommand ViewAllReportCommand => new Command(ViewAllReportasync);
        public ICommand QuestionCommand => new Command(Questionsasync);
        public ICommand GiftCommand => new Command(Giftsasync);
        public ICommand SelectChallenge => new Command<Challenge>(SelectChallengeasync);
        public ICommand OpenProfileCommand => new Command(OpenProfileAsync);
        public ICommand LoveMessageCommand => new Command(LoveMessageAsync);
        /// <summary>
        /// Marks the love message as seen by saving it to Settings, then clears the shown text.
        /// GetInfo later hides any message equal to the saved one. A null ChildParent throws, and
        /// the catch reports it.
        /// </summary>
        private void LoveMessageAsync(object obj)
        {
            try
            {
                Settings._LastLoveMessage = ChildParent.LoveMessage;

                LoveMessage = string.Empty;
            }
            catch (Exception e)
            {
                ExceptionsMsgs.DisplayMsg(e.Message, GetType().Name);
            }
        }
        public ICommand ShowLevelCommand => new Command(OpenLevelPopup);
        private async void OpenLevelPopup(object obj)
        {
            await NavigateToPopupPage(new Views.BottomPopup.CLevelPopup());
        }
        #endregion
        #region properties For Home Page
        string loveMessage;
        public string LoveMessage
        {
            get => loveMessage;
            set
            {
                loveMessage = value;
                OnPropertyChanged(nameof(LoveMessage));
            }
        }
        bool isRefreshing;
        public bool IsRefreshing
        {
            get => isRefreshing;
            set
            {
                isRefreshing = value;
                OnPropertyChanged(nameof(IsRefreshing));
            }
        }

        string currentTime;
        public string CurrentTime
        {
            get => currentTime;
            set
            {
                currentTime = value;
                OnPropertyChanged(nameof(CurrentTime));
            }
        }
        /// <summary>
        /// Starting label; nothing in this class assigns StatusCredit again.
        /// </summary>
        public string _StatusCredit = "Go Fun Mode";
        public string StatusCredit
        {
            get => _StatusCredit;
            set
            {
                _StatusCredit = value;
                OnPropertyChanged(nameof(StatusCredit));
            }
        }
        ChildHome _ChildParent;
        public ChildHome ChildParent 
        { 
            get => _ChildParent; 
            set
            {
                // Setting the same record again, or one equal to it by ChildHome's Equals, raises
                // no change notification.
                if (Equals(_ChildParent, value))
                {
                    return;
                }

                _ChildParent = value;
                OnPropertyChanged(nameof(ChildParent));
            }
        }
        /// <summary>
        /// The lists are swapped for new collections rather than changed in place, so the setter is
        /// what tells the view to refresh.
        /// </summary>
        ObservableCollection<AveragePrograms> _ListBestAverageProgram = new ObservableCollection<AveragePrograms>();
        public ObservableCollection<AveragePrograms> ListBestAverageProgram 
        { 
            get => _ListBestAverageProgram;
            set
            {
                _ListBestAverageProgram = value;
                OnPropertyChanged(nameof(ListBestAverageProgram));
            }
        }
        ObservableCollection<Challenge> _ListChallengeKid = new ObservableCollection<Challenge>();
        public ObservableCollection<Challenge> ListChallengeKid 
        { 
            get => _ListChallengeKid;
            set
            {
                _ListChallengeKid = value;
                OnPropertyChanged(nameof(ListChallengeKid));
            }
        }
        ObservableCollection<GiftChild> _ListGiftKid = new ObservableCollection<GiftChild>();
        public ObservableCollection<GiftChild> ListGiftKid 
        { 
            get => _ListGiftKid;
            set
            {
                _ListGiftKid = value;
                OnPropertyChanged(nameof(ListGiftKid));
            }
        }
        GiftChild lastGift;
        public GiftChild LastGift 
        { 
            get => lastGift;
            set
            {
                lastGift = value;
                OnPropertyChanged(nameof(LastGift));
            }
        }
        /// <summary>
        /// Progress on a 0 to 1 scale, worked out in GetInfo from the percentage stored in
        /// Settings.
        /// </summary>
        double _ProgressValue;
        public double ProgressValue 
        { 
            get => _ProgressValue; 
            set
            {
                _ProgressValue = value;
                OnPropertyChanged(nameof(ProgressValue));
            }
        }
        string _ProgressValueText;
        public string ProgressValueText 
        { 
            get => _ProgressValueText; 
            set
            {
                _ProgressValueText = value;
                OnPropertyChanged(nameof(ProgressValueText));
            }
        }
        /// <summary>
        /// True only when the loaded balance is above zero.
        /// </summary>
        bool _EnabledSwitch;
        public bool EnabledSwitch
        {
            get => _EnabledSwitch;
            set
            {
                _EnabledSwitch = value;
                OnPropertyChanged(nameof(EnabledSwitch));
            }
        }
        /// <summary>
        /// True shows the empty state: no child record, a zero average total, or any exception in
        /// GetInfo.
        /// </summary>
        bool _StackData;
        public bool StackData
        {
            get => _StackData;
            set
            {
                _StackData = value;
                OnPropertyChanged(nameof(StackData));
            }
        }
        #endregion
        #region Method
        /// <summary>
        /// Order matters here. After the online sync, the child record must load first, because without it the screen
        /// shows the empty state and stops before averages, time mode or network calls. Any
        /// exception also falls back to that empty state.
        /// </summary>
        public async Task GetInfo()
        {
            try
            {
                if (Connectivity.NetworkAccess == NetworkAccess.Internet)
                {
                    // The same gate guards CProfileViewModel.Init's reads, so the sync and those
                    // reads never overlap. Release sits in finally so a failed push or pull cannot
                    // leave the gate held. A failure here is shown, and the method carries on with
                    // the data already stored on the device.
                    await StaticList.SyncGate.WaitAsync();
                    try
                    {
                        // What the device holds goes up first, so the pulled balance counts it; then the
                        // parent's changes come down, as at activation.
                        await watchDogServices.PushServerChildTimeWon();
                        await watchDogServices.PushServerChildScreenLock();
                        await watchDogServices.PushServerChildSessionResponses();
                        await watchDogServices.UpdateLocalChildData(Settings._childIdKey);
                        await watchDogServices.UpdateLocalChildAverages(Settings._childIdKey);
                        await watchDogServices.UpdateLocalChildDayConfig(Settings._childIdKey);
                        await watchDogServices.UpdateLocalChildQuestion(Settings._childIdKey);
                    }
                    catch (Exception ex)
                    {
                        ExceptionsMsgs.DisplayMsg(ex.Message, GetType().Name);
                    }
                    finally
                    {
                        StaticList.SyncGate.Release();
                    }
                }
                // Read after the sync, so when online this is the freshly pulled record.
                ChildHome childHome = await sQLiteServices.GetChild(Settings._childIdKey);
                if (childHome != null)
                {
                    // A negative balance is set to 0 on the record before it is shared. For
                    // example, -5 becomes 0, so the screen, StaticList.ChildBalance and the
                    // profile screen all see 0. Any balance of 0 or less turns the switch off.
                    if (childHome.Balance > 0)
                    {
                        EnabledSwitch = true;
                    }
                    else
                    {
                        if (childHome.Balance < 0)
                            childHome.Balance = 0;
                        EnabledSwitch = false;
                    }
                    ChildParent = childHome;
                    // A love message shows only if it is not empty and differs from the one last
                    // dismissed with LoveMessageCommand. For example, a stored "Bravo" that was
                    // already dismissed as "Bravo" leaves the text empty.
                    if (!string.IsNullOrEmpty(childHome.LoveMessage) && !childHome.LoveMessage.Equals(Settings._LastLoveMessage))
                    {

                        LoveMessage = childHome.LoveMessage;
                    }
                    else
                    {
                        LoveMessage = string.Empty;
                    }
                    
                    // Other screens read these values. CProfileViewModel.Init reads
                    // CurrentChildSession when the "CProfileViewModel" message arrives, and
                    // CMainGiftViewModel takes the name sent with "CMainGift".
                    StaticList.ChildBalance = childHome.Balance;
                    StaticList.CurrentChildSession = childHome;
                    Settings._PinCodeParent = childHome.ParentPin;
                    Settings._ModeApp = childHome.ModeAppLabel;
                    MessagingCenter.Send(childHome.FullName, "CMainGift");
                    MessagingCenter.Send("FromChome", "CProfileViewModel");
                }
                else
                {
                    StackData = true;
                    return;
                }
                #region FirstDate

                // Keeps the three highest averages, highest first. For example, averages 90, 40,
                // 70 and 85 give 90, 85 and 70. An empty list leaves the previous collection in
                // place.
                List<AveragePrograms> averagePrograms = await sQLiteServices.GetChildAverages();
                if (averagePrograms.Count > 0)
                {
                    ListBestAverageProgram = new ObservableCollection<AveragePrograms>(averagePrograms
                                                                    .OrderByDescending(x => x.Average)
                                                                    .Take(3));
                }
                // The total is read as a percentage. For example, 87.6 gives a progress of 0.876
                // and the text "88", because Convert.ToInt16 rounds to the nearest whole number,
                // with halves going to the even one. A total above the Int16 range throws, and the
                // catch then shows the empty state. A zero total shows the empty state even though
                // a child record exists.
                double avgTotal = Settings._AverageTotal;
                if (avgTotal != 0)
                {
                    ProgressValue = avgTotal / 100;
                    ProgressValueText = (Convert.ToInt16(avgTotal)).ToString();
                    StackData = false;
                }
                else
                {
                    StackData = true;
                }

                // With no day config found, the label falls back to "Temps normal", as the profile
                // screen also does.
                DayConfigDatetime dayConfigDatetime = await convertTimeServices.GetTimeConfigCoef();
                if (dayConfigDatetime != null)
                {
                    CurrentTime = dayConfigDatetime.Timeconfig.Name;
                }
                else
                {
                    CurrentTime = "Temps normal";
                }
                #endregion
                // Both calls are async void, so GetInfo does not wait for them. It can return, and
                // the popups after it can open, before either list arrives.
                if (Connectivity.NetworkAccess == NetworkAccess.Internet)
                {
                    GetChallenges();
                    GetGifts();
                }
            }
            catch (Exception)
            {
                StackData = true;
            }
        }

        /// <summary>
        /// IsRefreshing goes back to false at once. The send only starts the Task.Run in the
        /// "CHomePage" handler and does not wait for the reload.
        /// </summary>
        private void ReloadDataAsync(object obj)
        {
            IsRefreshing = true;
            MessagingCenter.Send("RefreshData From CHome", "CHomePage");
            IsRefreshing = false;
        }

        /// <summary>
        /// Keeps challenges not yet taken whose end is later than now, soonest first, at most
        /// three. An empty server list keeps the old collection, while a list with no match gives
        /// an empty one. A non-OK status changes nothing. A MyObject that is not a
        /// List&lt;Challenge&gt; becomes null, and the Count check then throws into the catch.
        /// </summary>
        private async void GetChallenges()
        {
            try
            {
                ResponseMessageObject response = await cGetChild.GetListChallangeChild(Settings._childIdKey);
                if (response.StatusCode == HttpStatusCode.OK)
                {
                    List<Challenge> challenges = response.MyObject as List<Challenge>;
                    if (challenges.Count != 0)
                    {
                        ListChallengeKid = new ObservableCollection<Challenge>(challenges
                                                                        .Where(x => (x.Taken == false) && (x.EndDate > DateTime.Now))
                                                                        .OrderBy(x => x.EndDate)
                                                                        .Take(3));
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionsMsgs.DisplayMsg(ex.Message, GetType().Name);
            }
        }
        /// <summary>
        /// Keeps gifts not taken whose end date is today or later, soonest first. LastGift becomes
        /// the gift that ends soonest, or null when none is left.
        /// </summary>
        private async void GetGifts()
        {
            try
            {
                ResponseMessageObject response = await childGift.GetListGift(Settings._childIdKey);
                if (response.StatusCode == HttpStatusCode.OK)
                {
                    // DateTime.Today is midnight, so a gift ending at any hour today still passes.
                    // If MyObject is not a List<GiftChild>, the cast gives null, Where throws, and
                    // the catch reports it.
                    List<GiftChild> GiftChild = (response.MyObject as List<GiftChild>)
                                                                .Where(x => x.EndDate >= DateTime.Today && x.Taken == false)
                                                                .OrderBy(x => x.EndDate).ToList();
                    if (GiftChild.Count > 0)
                    {
                        ListGiftKid = new ObservableCollection<GiftChild>(GiftChild);
                        LastGift = GiftChild.FirstOrDefault();
                    }
                    else
                    {
                        ListGiftKid = new ObservableCollection<GiftChild>();
                        LastGift = null;
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionsMsgs.DisplayMsg(ex.Message, GetType().Name);
            }
        }
        private async void GetGlobalPlanet()
        {
            // Only an OK response stores the planet in StaticList and opens the popup that shows
            // it. The value is set before navigating so the popup can find it.
            ResponseMessageObject response = await cGetChild.GetActualGlobalPlanet(Settings._childIdKey);
            if (response.StatusCode == HttpStatusCode.OK)
            {
                StaticList.ActualGlobalMainPlanet = response.MyObject as MainPlanet;
                await NavigateToPopupPage(new Views.PopUpAnimation.ActualGlobalPlanetPopUp());
            }
        }
        private async void ViewAllReportasync(object obj)
        {
            await NavigateToPageWithLoading(new Views.MainReportPage());
        }
        private async void ViewAllChallengeasync()
        {
            await NavigateToPageWithLoading(new Views.CMainChallengePage());
        }
        /// <summary>
        /// A quiz starts only when a session exists and holds exactly 20 questions. No question list
        /// or any other count shows the retry toast.
        /// </summary>
        private async void Questionsasync(object obj)
        {
            // A session id of 0 is treated as having no session, and both failure paths show the
            // same toast.
            int sessionId = await sQLiteServices.ChooseChildSession();
            if (sessionId != 0)
            {
                List<Question> questions = await sQLiteServices.GetChildQuestionsSession(sessionId);
                if (questions != null && questions.Count == 20)
                {
                    // CQuestionsPage gets the session id and its questions through StaticList, so
                    // both are set before navigating.
                    StaticList.SessionId = sessionId;
                    StaticList.QuestionsSession = questions;
                    await App.NavigateToPageWithLoading(new Views.CQuestionsPage());
                }
                else
                {
                    App.ShowCustomToast("Merci de réessayer dans 5 secondes, nous n'avons pas de sessions de quizz disponibes pour l'instant", Color.White, Color.Red);
                }
            }
            else
            {
                App.ShowCustomToast("Merci de réessayer dans 5 secondes, nous n'avons pas de sessions de quizz disponibes pour l'instant", Color.White, Color.Red);
            }
        }
        private async void Giftsasync(object obj)
        {
            await NavigateToPageWithLoading(new Views.CMainGiftPage());
        }
        private async void SelectChallengeasync(Challenge childchallenge)
        {
            // Taps on a challenge already taken do nothing.
            if (childchallenge.Taken == true)
                return;

            // The chosen challenge goes to CCollectChallengePage through this StaticList field,
            // set before the page opens.
            StaticList.ChallengeClickedToDoChild = childchallenge;
            await NavigateToPageWithLoading(new Views.CCollectChallengePage());
        }
        private async void ConvertSold(object obj)
        {
            // The balance is converted to fun-time minutes. A balance of 0 or less, a null result
            // or zero minutes opens the disabled popup instead. This call passes true, while
            // CProfileViewModel.Init passes false for the same balance.
            if (ChildParent.Balance > 0)
            {
                FunTimeConvertMessage funTimeConvert = await convertTimeServices.CalculateTimeMinutes(ChildParent.Balance, true);
                if (funTimeConvert != null && funTimeConvert.TimeMinutes > 0)
                {
                    // The conversion result goes to CFunTimePopup through StaticList, set before
                    // the popup opens.
                    StaticList.FunTimeConvert = funTimeConvert;
                    await NavigateToPopupPage(new Views.BottomPopup.CFunTimePopup());
                }
                else
                {
                    await NavigateToPopupPage(new Views.BottomPopup.CFunTimeDisabledPopup());
                }
            }
            else
            {
                await NavigateToPopupPage(new Views.BottomPopup.CFunTimeDisabledPopup());
            }
        }
        private void OpenProfileAsync()
        {
            // Sends "3" as a string to whatever subscribes to "CHomeMainPageIndex".
            MessagingCenter.Send("3", "CHomeMainPageIndex");

        }
        #endregion
    }

}
