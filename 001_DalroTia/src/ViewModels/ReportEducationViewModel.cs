/*
 * Loads a child's education report for a chosen period (day, week or month) and exposes the
 * results as bindable properties. Each period command restyles the three period buttons so that
 * only the chosen one looks selected, then calls GetInfo with a one-letter period code. GetInfo
 * awaits four report-service calls one after another: program averages, the overall average, the
 * count of tests achieved, and a school-year comparison that also builds a line chart. Each result
 * is published only when its response is OK, so any other status leaves the earlier value on
 * screen. A message subscribed in the constructor triggers the daily load.
 */
using DalroTia.Interfaces;
using DalroTia.Models;
using DalroTia.RestClients;
using DalroTia.Utils;
using Microcharts;
using SkiaSharp;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net;
using System.Windows.Input;
using Xamarin.Forms;
using Entry = Microcharts.Entry;

namespace DalroTia.ViewModels
{
    public class ReportEducationViewModel : BaseViewModel
    {
        /// <summary>
        /// Supplies all four report calls made by GetInfo and is set once, in the constructor.
        /// </summary>
        public readonly IReportServices _IReportServices;
        /// <summary>
        /// Starts in the same style DailyClickedAsync gives a selected button, so daily looks
        /// selected before any command runs; weekly and monthly start in the unselected style.
        /// </summary>
        private DataViewsModel dailyButtonView = new DataViewsModel { Backgroundcolor = "#18B8FF", Bordercolor = "#18B8FF", Textcolor = "#FFFFFF" };

        /// <summary>
        /// The commands assign a new instance here instead of changing the existing one, and each
        /// assignment raises this notification so the button rebinds.
        /// </summary>
        public DataViewsModel DailyButtonView
        {
            get { return dailyButtonView; }
            set
            {
                dailyButtonView = value;
                OnPropertyChanged(nameof(DailyButtonView));
            }
        }

        private DataViewsModel weeklyButtonView = new DataViewsModel { Backgroundcolor = "#FFFFFF", Bordercolor = "#D6F2FF", Textcolor = "#6C6C6C" };

        public DataViewsModel WeeklyButtonView
        {
            get { return weeklyButtonView; }
            set
            {
                weeklyButtonView = value;
                OnPropertyChanged(nameof(WeeklyButtonView));
            }
        }

        private DataViewsModel monthlyButtonView = new DataViewsModel { Backgroundcolor = "#FFFFFF", Bordercolor = "#D6F2FF", Textcolor = "#6C6C6C" };

        public DataViewsModel MonthlyButtonView
        {
            get { return monthlyButtonView; }
            set
            {
                monthlyButtonView = value;
                OnPropertyChanged(nameof(MonthlyButtonView));
            }
        }


        /// <summary>
        /// The expression body builds a new Command on every read, each wrapping the same handler.
        /// </summary>
        public ICommand DailyCommand => new Command(DailyClickedAsync);
        /// <summary>
        /// Runs synchronously: GetInfo is async void, so control comes back here at its first await
        /// while loading goes on in the background.
        /// </summary>
        void DailyClickedAsync()
        {
            DailyButtonView = new DataViewsModel { Backgroundcolor = "#18B8FF", Bordercolor = "#18B8FF", Textcolor = "#FFFFFF" };
            WeeklyButtonView = new DataViewsModel { Backgroundcolor = "#FFFFFF", Bordercolor = "#D6F2FF", Textcolor = "#6C6C6C" };
            MonthlyButtonView = new DataViewsModel { Backgroundcolor = "#FFFFFF", Bordercolor = "#D6F2FF", Textcolor = "#6C6C6C" };
            
            // "D" is passed unchanged as the period argument of every report-service call in
            // GetInfo.
            GetInfo("D");
        }
        public ICommand WeeklyCommand => new Command(WeeklyClickedAsync);
        /// <summary>
        /// Mirrors DailyClickedAsync, with weekly as the selected button.
        /// </summary>
        void WeeklyClickedAsync()
        {
            DailyButtonView = new DataViewsModel { Backgroundcolor = "#FFFFFF", Bordercolor = "#D6F2FF", Textcolor = "#6C6C6C" };
            WeeklyButtonView = new DataViewsModel { Backgroundcolor = "#18B8FF", Bordercolor = "#18B8FF", Textcolor = "#FFFFFF" };
            MonthlyButtonView = new DataViewsModel { Backgroundcolor = "#FFFFFF", Bordercolor = "#D6F2FF", Textcolor = "#6C6C6C" };

            // "W" selects the weekly period for all four report calls.
            GetInfo("W");
        }
        public ICommand MonthlyCommand => new Command(MonthlyClickedAsync);
        /// <summary>
        /// Mirrors DailyClickedAsync, with monthly as the selected button.
        /// </summary>
        void MonthlyClickedAsync()
        {
            DailyButtonView = new DataViewsModel { Backgroundcolor = "#FFFFFF", Bordercolor = "#D6F2FF", Textcolor = "#6C6C6C" };
            WeeklyButtonView = new DataViewsModel { Backgroundcolor = "#FFFFFF", Bordercolor = "#D6F2FF", Textcolor = "#6C6C6C" };
            MonthlyButtonView = new DataViewsModel { Backgroundcolor = "#18B8FF", Bordercolor = "#18B8FF", Textcolor = "#FFFFFF" };
            GetInfo("M");
        }

        /// <summary>
        /// Has no initializer, so it stays null until the first OK program-averages response,
        /// unlike ListComparison, which starts empty.
        /// </summary>
        private ObservableCollection<AveragePrograms> _ListAverageProgram;
        public ObservableCollection<AveragePrograms> ListAverageProgram
        {
            get
            {
                return _ListAverageProgram;
            }
            set
            {
                _ListAverageProgram = value;
                OnPropertyChanged(nameof(ListAverageProgram));
            }
        }

        private ObservableCollection<AverageComparison> _ListComparison = new ObservableCollection<AverageComparison>();
        public ObservableCollection<AverageComparison> ListComparison
        {
            get
            {
                return _ListComparison;
            }
            set
            {
                _ListComparison = value;
                OnPropertyChanged(nameof(ListComparison));
            }
        }

        /// <summary>
        /// Replaced only when the comparison list has more than one entry, so in every other case
        /// the previous chart stays.
        /// </summary>
        private Chart _ChartItems;
        public Chart ChartItems
        {
            get
            {
                return _ChartItems;
            }
            set
            {
                _ChartItems = value;
                OnPropertyChanged(nameof(ChartItems));
            }
        }

        /// <summary>
        /// Null until the first OK total response; a null payload is swapped for a zero-valued
        /// object before it is assigned here.
        /// </summary>
        private AverageTotal _AverageTotal;
        public AverageTotal AverageTotal
        {
            get
            {
                return _AverageTotal;
            }
            set
            {
                _AverageTotal = value;
                OnPropertyChanged(nameof(AverageTotal));
            }
        }

        private int _TestAchievedCount;
        public int TestAchievedCount
        {
            get
            {
                return _TestAchievedCount;
            }
            set
            {
                _TestAchievedCount = value;
                OnPropertyChanged(nameof(TestAchievedCount));
            }
        }

        /// <summary>
        /// Stores the report service and registers for the reload message; no data is fetched until
        /// a command or that message arrives.
        /// </summary>
        public ReportEducationViewModel(IReportServices reportServices)
        {
            _IReportServices = reportServices;

            // Any string message sent under "ReportEducationView" re-selects daily and reloads,
            // run inside Task.Run on a thread-pool thread; the returned task is discarded and
            // never awaited.
            MessagingCenter.Subscribe<string>(this, "ReportEducationView", (sender) => {
                _ = System.Threading.Tasks.Task.Run(() => { DailyClickedAsync(); });
            });

        }

        /// <summary>
        /// The child is Settings._childIdKey in a child session, otherwise
        /// StaticList.PChildClickedId. An exception in any call skips the remaining calls, but
        /// properties set by earlier calls keep their new values, and the message goes to
        /// ExceptionsMsgs with this class name.
        /// </summary>
        public async void GetInfo(string period)
        {
            // idChild
            int idChid = Settings._IsChildSession ? Settings._childIdKey : StaticList.PChildClickedId;

            try
            {
                var responseAveragePrograms = await _IReportServices.GetAvaragePrograms(period, idChid);
                if (responseAveragePrograms.StatusCode == HttpStatusCode.OK)
                {
                    List<AveragePrograms> MyList = responseAveragePrograms.MyObject as List<AveragePrograms>;
                    // Both branches assign a new collection, so the view rebinds to a fresh
                    // instance instead of receiving item-level changes.
                    if (MyList.Count == 0)
                    {
                        ListAverageProgram = new ObservableCollection<AveragePrograms>();
                    }
                    else
                    {
                        ListAverageProgram = new ObservableCollection<AveragePrograms>(MyList);
                    }
                }

                var responseAverageTotal = await _IReportServices.GetAvarageTotal(period, idChid);
                if (responseAverageTotal.StatusCode == HttpStatusCode.OK)
                {
                    // The as cast also gives null for a payload of any other type, so that case
                    // shows zero as well.
                    AverageTotal total = responseAverageTotal.MyObject as AverageTotal;
                    // A null total is shown as zero.
                    if (total == null)
                    {
                        AverageTotal = new AverageTotal { AverageValue = 0, AveragePercentage = 0 };
                    }
                    else
                    {
                        AverageTotal = total;
                    }
                }

                // Test Achieved
                var responseTestAchieved = await _IReportServices.GetTestAchieved(period, idChid);
                if (responseTestAchieved.StatusCode == System.Net.HttpStatusCode.OK)
                {
                    // Convert.ToInt32 turns a null payload into 0 and parses a numeric string or
                    // boxed number into the count.
                    TestAchievedCount = Convert.ToInt32(responseTestAchieved.MyObject);
                }

                // Average By School Year Comparison
                var responseAverageBySchoolYear = await _IReportServices.GetAverageBySchoolYear(period, idChid);
                if (responseAverageBySchoolYear.StatusCode == HttpStatusCode.OK)
                {
                    // Holds one row for the child and one for each other entry returned for the
                    // same school year.
                    List<AverageComparison> MyList = responseAverageBySchoolYear.MyObject as List<AverageComparison>;
                    if (MyList.Count == 0)
                    {
                        ListComparison = new ObservableCollection<AverageComparison>();
                    }
                    else
                    {
                        // At least two rows are needed to draw a comparison; with exactly one, the
                        // list is cleared below.
                        if (MyList.Count > 1)
                        {
                            // Chart Data
                            List<Entry> entries = new List<Entry>();
                            // Models is filled in step with entries, so the list and the chart
                            // show the same rows. The other rows, which exclude the one whose Id
                            // equals idChid, are sorted ascending by Average; only the first
                            // (lowest) and last (highest) are kept, and any rows between them are
                            // dropped.
                            List<AverageComparison> models = new List<AverageComparison>();

                            // Average
                            var averages = MyList.Where(x => x.Id != idChid).OrderBy(x => x.Average).ToList();
                            // The list is empty when every entry belongs to the child.
                            if (averages != null && averages.Count > 0)
                            {
                                // With one classmate, minimum and maximum are the same entry, so
                                // it is shown once.
                                var minAver = averages.First();
                                // Last of the ascending list is the highest average among the
                                // other rows.
                                var maxAver = averages.Last();

                                // School Year Min Average
                                var min = new Entry(minAver.Average)
                                {
                                    Label = minAver.Name,
                                    ValueLabel = minAver.Average.ToString() + "%",
                                    TextColor = SKColor.Parse("#18b8ff"),
                                    Color = SKColor.Parse("#18b8ff"),
                                };
                                entries.Add(min);
                                models.Add(minAver);

                                // School Year Max Average
                                if (averages.Count > 1)
                                {
                                    // Built only when there are at least two other rows, so min
                                    // and max are distinct entries.
                                    var max = new Entry(maxAver.Average)
                                    {
                                        Label = maxAver.Name,
                                        ValueLabel = maxAver.Average.ToString() + "%",
                                        TextColor = SKColor.Parse("#18b8ff"),
                                        Color = SKColor.Parse("#18b8ff"),
                                    };
                                    entries.Add(max);
                                    models.Add(maxAver);
                                }
                            }

                            // My Average
                            var myAverage = MyList.FirstOrDefault(x => x.Id == idChid);
                            // FirstOrDefault returns null when the child has no row, and the chart
                            // then shows only the other rows.
                            if (myAverage != null)
                            {
                                models.Add(myAverage);
                                // Uses a colour different from the other entries so the child's
                                // point stands out.
                                var my = new Entry(myAverage.Average)
                                {
                                    Label = myAverage.Name,
                                    ValueLabel = myAverage.Average.ToString() + "%",
                                    TextColor = SKColor.Parse("#FF9758"),
                                    Color = SKColor.Parse("#FF9758"),
                                };
                                entries.Add(my);
                            }

                            // Entries are sorted ascending by value, so the line rises left to
                            // right. Example: others at 60 and 85 and the child at 70 give points
                            // 60, 70, 85, with the child's point in the middle.
                            var chart = new LineChart
                            {
                                Entries = entries.OrderBy(x => x.Value),
                                LineSize = 4,
                                LineMode = LineMode.Straight,
                                PointMode = PointMode.Circle,
                                PointSize = 20,
                                LabelTextSize = 30,
                            };
                            ChartItems = chart;
                            // Uses the same ascending order as the chart, so list rows line up
                            // with the points: 60, 70, 85 in the example above.
                            ListComparison = new ObservableCollection<AverageComparison>(models.OrderBy(x => x.Average));
                        }
                        else
                        {
                            // A single-row result clears the list but leaves the previous chart in
                            // ChartItems.
                            ListComparison = new ObservableCollection<AverageComparison>();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionsMsgs.DisplayMsg(ex.Message, GetType().Name);
            }
        }
    }
}
