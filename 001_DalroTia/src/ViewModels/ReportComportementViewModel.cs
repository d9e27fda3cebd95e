using DalroTia.Interfaces;
using DalroTia.Models;
using DalroTia.RestClients;
using DalroTia.Utils;
using System;
using System.Net;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace DalroTia.ViewModels
{
    /// <summary>
    /// Behaviour and credit report of one child over a day ("D"), week ("W") or month ("M"):
    /// gifts obtained, challenges succeeded, good-behaviour marks, credits earned and balance.
    /// The behaviour and credit views reload with the period of StaticList.LabelChoice.
    /// </summary>
    public class ReportComportementViewModel : BaseViewModel
    {
        private readonly IReportServices reportServices;

        /// <summary>
        /// Each call builds a new instance, so the three button views never share one object and
        /// every assignment raises its own change.
        /// </summary>
        static DataViewsModel Selected() => new DataViewsModel { Backgroundcolor = "#18B8FF", Bordercolor = "#18B8FF", Textcolor = "#FFFFFF" };
        static DataViewsModel NotSelected() => new DataViewsModel { Backgroundcolor = "#FFFFFF", Bordercolor = "#D6F2FF", Textcolor = "#6C6C6C" };

        private DataViewsModel dailyButtonView = Selected();
        private DataViewsModel weeklyButtonView = NotSelected();
        private DataViewsModel monthlyButtonView = NotSelected();
        private int giftCount;
        private int challengeCount;
        private int behaviorCount;
        private int creditEarned;
        private int balance;

        public DataViewsModel DailyButtonView { get => dailyButtonView; set { dailyButtonView = value; OnPropertyChanged(nameof(DailyButtonView)); } }
        public DataViewsModel WeeklyButtonView { get => weeklyButtonView; set { weeklyButtonView = value; OnPropertyChanged(nameof(WeeklyButtonView)); } }
        public DataViewsModel MonthlyButtonView { get => monthlyButtonView; set { monthlyButtonView = value; OnPropertyChanged(nameof(MonthlyButtonView)); } }
        public int GiftCount { get => giftCount; set { giftCount = value; OnPropertyChanged(nameof(GiftCount)); } }
        public int ChallengeCount { get => challengeCount; set { challengeCount = value; OnPropertyChanged(nameof(ChallengeCount)); } }
        public int BehaviorCount { get => behaviorCount; set { behaviorCount = value; OnPropertyChanged(nameof(BehaviorCount)); } }
        public int CreditEarned { get => creditEarned; set { creditEarned = value; OnPropertyChanged(nameof(CreditEarned)); } }
        public int Balance { get => balance; set { balance = value; OnPropertyChanged(nameof(Balance)); } }

        /// <summary>
        /// Each read of the property builds a new Command wrapping the same period.
        /// </summary>
        public ICommand DailyCommand => new Command(() => SelectPeriod("D"));
        public ICommand WeeklyCommand => new Command(() => SelectPeriod("W"));
        public ICommand MonthlyCommand => new Command(() => SelectPeriod("M"));

        public ReportComportementViewModel(IReportServices reportServices)
        {
            this.reportServices = reportServices;

            // The behaviour and credit views of the report page use the period chosen in its menu.
            MessagingCenter.Subscribe<string>(this, "BehaviorView", (sender) => Task.Run(() => GetInfo(StaticList.LabelChoice)));
            // Task.Run runs GetInfo on a worker thread, so the count setters raise PropertyChanged
            // from there. The message sender is ignored.
            MessagingCenter.Subscribe<string>(this, "CreditView", (sender) => Task.Run(() => GetInfo(StaticList.LabelChoice)));
        }

        void SelectPeriod(string period)
        {
            // Exactly one button is highlighted for "D", "W" or "M". Any other value leaves all
            // three plain and still requests data.
            DailyButtonView = period == "D" ? Selected() : NotSelected();
            WeeklyButtonView = period == "W" ? Selected() : NotSelected();
            MonthlyButtonView = period == "M" ? Selected() : NotSelected();
            // GetInfo is async void, so this returns before any count arrives and its errors never
            // reach the command.
            GetInfo(period);
        }

        public async void GetInfo(string period)
        {
            // A child session uses its own stored id. Otherwise the child picked in the parent's
            // list is used.
            int idChild = Settings._IsChildSession ? Settings._childIdKey : StaticList.PChildClickedId;
            try
            {
                // The requests run one after another. A throw stops the rest, so the later counts
                // keep their previous values.
                GiftCount = await GetCount(reportServices.GetGiftCount(period, idChild), GiftCount);
                ChallengeCount = await GetCount(reportServices.GetChallenge(period, idChild), ChallengeCount);
                BehaviorCount = await GetCount(reportServices.GetGoodBehavior(period, idChild), BehaviorCount);
                CreditEarned = await GetCount(reportServices.GetCreditEarnead(period, idChild), CreditEarned);
                Balance = await GetCount(reportServices.GetBalance(period, idChild), Balance);
            }
            catch (Exception ex)
            {
                ExceptionsMsgs.DisplayMsg(ex.Message, GetType().Name);
            }
        }

        /// <summary>
        /// A reply other than OK keeps the current value.
        /// </summary>
        static async Task<int> GetCount(Task<ResponseMessageObject> request, int current)
        {
            ResponseMessageObject response = await request;
            // Convert.ToInt32 turns a null object into 0 and a numeric string such as "12" into
            // 12. Any other text throws, which GetInfo catches.
            return response.StatusCode == HttpStatusCode.OK ? Convert.ToInt32(response.MyObject) : current;
        }
    }
}
