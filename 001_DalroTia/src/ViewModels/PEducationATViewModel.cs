using DalroTia.Interfaces;
using DalroTia.Models;
using DalroTia.Utils;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace DalroTia.ViewModels
{
    /// <summary>
    /// All-time education report: overall average, averages per program with the three best,
    /// the programs to review, the highest difficulty reached and the exercises succeeded.
    /// </summary>
    public class PEducationATViewModel : BaseViewModel
    {
        public readonly IReportServices _IReportServices;

        private AverageTotal _AverageTotal;
        public AverageTotal AverageTotal { get => _AverageTotal; set { _AverageTotal = value; OnPropertyChanged(nameof(AverageTotal)); } }

        private ObservableCollection<AveragePrograms> _ListAverageProgram;
        public ObservableCollection<AveragePrograms> ListAverageProgram { get => _ListAverageProgram; set { _ListAverageProgram = value; OnPropertyChanged(nameof(ListAverageProgram)); } }

        private ObservableCollection<AveragePrograms> _ListBestAverageProgram;
        public ObservableCollection<AveragePrograms> ListBestAverageProgram { get => _ListBestAverageProgram; set { _ListBestAverageProgram = value; OnPropertyChanged(nameof(ListBestAverageProgram)); } }

        private ObservableCollection<LeastPrograms> _ListleastAverageProgram;
        public ObservableCollection<LeastPrograms> ListleastAverageProgram { get => _ListleastAverageProgram; set { _ListleastAverageProgram = value; OnPropertyChanged(nameof(ListleastAverageProgram)); } }

        private int _MaxDefLevel;
        public int MaxDefLevel { get => _MaxDefLevel; set { _MaxDefLevel = value; OnPropertyChanged(nameof(MaxDefLevel)); } }

        private int _SuccExrcices;
        public int SuccExrcices { get => _SuccExrcices; set { _SuccExrcices = value; OnPropertyChanged(nameof(SuccExrcices)); } }

        public PEducationATViewModel(IReportServices reportServices)
        {
            _IReportServices = reportServices;

            MessagingCenter.Subscribe<string>(this, "EducationAllTimeView", (sender) =>
            {
                // GetInfo is async void, so Task.Run completes at its first await. Its errors
                // surface only in GetInfo's own catch.
                Task.Run(() =>
                {
                    GetInfo();
                });
            });
        }

        public async void GetInfo()
        {
            // A child session reports on its own id. A parent session uses the child chosen in the
            // list.
            int idChid = Settings._IsChildSession ? Settings._childIdKey : StaticList.PChildClickedId;
            try
            {
                // The calls run one after another. An exception skips the remaining ones, and
                // results already assigned stay on screen.
                var reponseAverageTotal = await _IReportServices.GetAvarageTotal("A", idChid);
                if (reponseAverageTotal.StatusCode == HttpStatusCode.OK && reponseAverageTotal.MyObject is AverageTotal averageTotal)
                {
                    AverageTotal = averageTotal;
                }

                var reponseAveragePrograms = await _IReportServices.GetAvaragePrograms("A", idChid);
                if (reponseAveragePrograms.StatusCode == HttpStatusCode.OK)
                {
                    // A payload of another type leaves this null. The collection constructor then
                    // throws, and the catch handles it.
                    List<AveragePrograms> averagePrograms = reponseAveragePrograms.MyObject as List<AveragePrograms>;
                    ListAverageProgram = new ObservableCollection<AveragePrograms>(averagePrograms);
                    // This keeps the top three by average, highest first. Averages 12, 15, 9 and
                    // 17 give 17, 15, 12. Fewer than three programs gives all of them, and ties
                    // keep the server's order.
                    ListBestAverageProgram = new ObservableCollection<AveragePrograms>(averagePrograms.OrderByDescending(x => x.Average).Take(3));
                }

                var reponseLeast = await _IReportServices.GetLeastPrograms(idChid);
                if (reponseLeast.StatusCode == HttpStatusCode.OK)
                {
                    ListleastAverageProgram = new ObservableCollection<LeastPrograms>(reponseLeast.MyObject as List<LeastPrograms>);
                }

                var reponseMaxLevel = await _IReportServices.GetMaxDefLevel(idChid);
                if (reponseMaxLevel.StatusCode == HttpStatusCode.OK)
                {
                    // Convert.ToInt32 turns a null payload into 0 and rounds a double to the
                    // nearest even value at the midpoint, so 2.5 becomes 2.
                    MaxDefLevel = Convert.ToInt32(reponseMaxLevel.MyObject);
                }

                var reponseSucc = await _IReportServices.GetSuccExercices(idChid);
                if (reponseSucc.StatusCode == HttpStatusCode.OK)
                {
                    // Same conversion as MaxDefLevel: null gives 0.
                    SuccExrcices = Convert.ToInt32(reponseSucc.MyObject);
                }
            }
            catch (Exception ex)
            {
                ExceptionsMsgs.DisplayMsg(ex.Message, GetType().Name);
            }
        }
    }
}
