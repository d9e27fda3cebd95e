/*
 * Loads a child's weekly report figures from IReportServices and exposes them for binding: an
 * overall average, per-program averages, a count of achieved tests and a line chart comparing the
 * child with other children. The child id comes from Settings when a child session is open,
 * otherwise from StaticList.PChildClickedId, and StaticList.LabelChoice is passed to every
 * request. GetInfo runs once on construction and again whenever an "EducationWeeklyView" message
 * arrives. The four requests run one after another, so an exception in any of them skips the rest.
 */
using DalroTia.Interfaces;
using DalroTia.Models;
using DalroTia.Utils;
using Microcharts;
using SkiaSharp;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Xamarin.Forms;
using Entry = Microcharts.Entry;

namespace DalroTia.ViewModels
{
    public class PEducationWeeklyViewModel : BaseViewModel
    {
        /// <summary>
        /// Report service used for all four requests in GetInfo.
        /// </summary>
        public readonly IReportServices _IReportServices;

        private AverageTotal _AverageTotal;
        public AverageTotal AverageTotal
        {
            get { return _AverageTotal; }
            set
            {
                _AverageTotal = value;
                OnPropertyChanged(nameof(AverageTotal));
            }
        }
        private int _TestAchievedCount;
        public int TestAchievedCount
        {
            get { return _TestAchievedCount; }
            set
            {
                _TestAchievedCount = value;
                OnPropertyChanged(nameof(TestAchievedCount));
            }
        }

        private ObservableCollection<AveragePrograms> _ListAverageProgram;

        public ObservableCollection<AveragePrograms> ListAverageProgram
        {
            get { return _ListAverageProgram; }
            set
            {
                _ListAverageProgram = value;
                OnPropertyChanged(nameof(ListAverageProgram));
            }
        }

        private ObservableCollection<AverageComparison> _ListComparison;

        public ObservableCollection<AverageComparison> ListComparison
        {
            get { return _ListComparison; }
            set
            {
                _ListComparison = value;
                OnPropertyChanged(nameof(ListComparison));
            }
        }

        private Chart _ChartItems;

        public Chart ChartItems
        {
            get { return _ChartItems; }
            set
            {
                _ChartItems = value;
                OnPropertyChanged(nameof(ChartItems));
            }
        }

        public PEducationWeeklyViewModel(IReportServices reportServices)
        {

            _IReportServices = reportServices;



            // Each "EducationWeeklyView" message with a string sender reloads the data on a
            // thread-pool task, so a reload reads the current StaticList.LabelChoice and child id.
            MessagingCenter.Subscribe<string>(this, "EducationWeeklyView", (sender) =>
            {
                Task.Run(() =>
               {
                   GetInfo();
               });
            });

            Task.Run(() =>
            {
                GetInfo();
            });
        }

        /// <summary>
        /// Each property is replaced only after its own request returns OK and its payload passes
        /// its check, so a failed or empty result keeps the previous value on screen.
        /// </summary>
        public async void GetInfo()
        {
            int idChid = Settings._IsChildSession ? Settings._childIdKey : StaticList.PChildClickedId;
            try
            {
                var reponseAverageTotal = await _IReportServices.GetAvarageTotal(StaticList.LabelChoice, idChid);

                if (reponseAverageTotal.StatusCode == HttpStatusCode.OK)
                {
                    var averageTotal = reponseAverageTotal.MyObject as AverageTotal;
                    if (averageTotal != null)
                    {
                        AverageTotal = averageTotal;
                    }
                }

                var reponseAveragePrograms = await _IReportServices.GetAvaragePrograms(StaticList.LabelChoice, idChid);

                if (reponseAveragePrograms.StatusCode == HttpStatusCode.OK)
                {
                    List<AveragePrograms> averagePrograms = reponseAveragePrograms.MyObject as List<AveragePrograms>;
                    // An empty list keeps the previous ListAverageProgram instead of clearing it.
                    if (averagePrograms.Count != 0)
                    {
                        ListAverageProgram = new ObservableCollection<AveragePrograms>(averagePrograms);
                    }
                }

                var reponseTestAchieved = await _IReportServices.GetTestAchieved(StaticList.LabelChoice, idChid);

                if (reponseTestAchieved.StatusCode == HttpStatusCode.OK)
                {
                    // Convert.ToInt32 turns a null payload into 0.
                    TestAchievedCount = Convert.ToInt32(reponseTestAchieved.MyObject);
                }

                var reponseAverageBySchoolYear = await _IReportServices.GetAverageBySchoolYear(StaticList.LabelChoice, idChid);

                if (reponseAverageBySchoolYear.StatusCode == HttpStatusCode.OK)
                {
                    var averageComparison = reponseAverageBySchoolYear.MyObject as List<AverageComparison>;

                    // The comparison needs at least two averages; Count > 1 alone decides this,
                    // since the first test adds nothing to it.
                    if (averageComparison.Count != 0 && averageComparison.Count > 1)
                    {
                        List<Entry> entries = new List<Entry>();

                        List<AverageComparison> averageComparisons = new List<AverageComparison>();

                        // The other children are sorted by ascending Average, so first is the
                        // lowest and last is the highest; children with values in between are left
                        // out of the chart and the list.
                        List<AverageComparison> other = averageComparison.Where(x => x.Id != idChid).OrderBy(x => x.Average).ToList();

                        if (other != null && other.Count > 0)
                        {
                            var first = other.First();
                            var last = other.Last();
                            Entry entryFirst = new Entry(first.Average)
                            {
                                Label = first.Name,
                                ValueLabel = first.Average + "%",
                                TextColor = SKColor.Parse("#18b8ff"),
                                Color = SKColor.Parse("#18b8ff")
                            };
                            entries.Add(entryFirst);
                            averageComparisons.Add(first);

                            // With one other child, first and last are the same entry, so it is shown once.
                            if (other.Count > 1)
                            {
                                Entry entryLast = new Entry(last.Average)
                                {
                                    Label = last.Name,
                                    ValueLabel = last.Average + "%",
                                    TextColor = SKColor.Parse("#18b8ff"),
                                    Color = SKColor.Parse("#18b8ff")
                                };
                                entries.Add(entryLast);
                                averageComparisons.Add(last);
                            }
                        }

                        // The current child is added after the others, in orange, when present; if
                        // absent, only the others are shown.
                        var actuel = averageComparison.FirstOrDefault(x => x.Id == idChid);

                        if (actuel != null)
                        {
                            averageComparisons.Add(actuel); //LIST
                            Entry entryActuel = new Entry(actuel.Average)
                            {
                                Label = actuel.Name,
                                ValueLabel = actuel.Average + "%",
                                TextColor = SKColor.Parse("#FF9758"),
                                Color = SKColor.Parse("#FF9758")
                            };
                            entries.Add(entryActuel);
                        }

                        // Entries are sorted again by value so the line runs from lowest to
                        // highest. Example: others at 40, 60 and 75 and the child at 55 give the
                        // points 40, 55 and 75, with 60 dropped.
                        LineChart lineChart = new LineChart
                        {

                            LineSize = 4,
                            LineMode = LineMode.Spline,
                            Entries = entries.OrderBy(x => x.Value),
                            PointMode = PointMode.Circle,
                            PointSize = 20,
                            LabelTextSize = 30,
                        };

                        ChartItems = lineChart;
                        // The list under the chart holds the same members as the chart, in the
                        // same ascending order.
                        ListComparison = new ObservableCollection<AverageComparison>(averageComparisons.OrderBy(x => x.Average)); //LIST
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionsMsgs.DisplayMsg(ex.Message, this.GetType().Name);
            }
        }
    }
}
