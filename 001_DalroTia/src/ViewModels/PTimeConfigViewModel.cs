/*
 * Edits a child's weekly time slots in three lists: work ("w"), fun ("f") and bed ("b"). The lists
 * load in the background for StaticList.ChildItemClicked. On save, work and fun slots must not be
 * inverted, and bed slots must run past midnight. Each bed slot is split into an evening piece and
 * a morning piece. All active slots are then grouped by day and checked for overlaps by
 * DoesNotOverlap. Only when every check passes are the original slots sent to ITimeConfigServices,
 * and the page is popped after the server confirms.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net;
using System.Windows.Input;
using DalroTia.Interfaces;
using DalroTia.Models;
using DalroTia.RestClients;
using DalroTia.Utils;
using Xamarin.Forms;
using Unity;
using System.Threading.Tasks;
using Color = Xamarin.Forms.Color;

namespace DalroTia.ViewModels
{
    public class PTimeConfigViewModel : BaseViewModel
    {

        int _SelectedViewModelIndex;
        /// <summary>
        /// These public fields back the bound list properties and start empty. Replacing a list
        /// through its property raises the change notification; writing the field directly does
        /// not.
        /// </summary>
        public ObservableCollection<DayConfig> _ListDayWorkConfig = new ObservableCollection<DayConfig>();
        public ObservableCollection<DayConfig> _ListDayFunConfig = new ObservableCollection<DayConfig>();
        public ObservableCollection<DayConfig> _ListDayBedConfig = new ObservableCollection<DayConfig>();
        private readonly ITimeConfigServices timeConfigServices;

        public ICommand LeftMenuCommand => new Command(ReturnAsync);

        private async void ReturnAsync(object obj)
        {
            await App.Current.MainPage.Navigation.PopAsync();
        }
        public int SelectedViewModelIndex
        {
            get
            {
                return _SelectedViewModelIndex;
            }
            set
            {
                _SelectedViewModelIndex = value;
                OnPropertyChanged(nameof(SelectedViewModelIndex));
            }
        }

        public ObservableCollection<DayConfig> ListDayWorkConfig
        {
            get => _ListDayWorkConfig;


            set
            {
                _ListDayWorkConfig = value;

                OnPropertyChanged(nameof(ListDayWorkConfig));
            }
        }

        public ObservableCollection<DayConfig> ListDayFunConfig
        {
            get => _ListDayFunConfig;


            set
            {
                _ListDayFunConfig = value;

                OnPropertyChanged(nameof(ListDayFunConfig));
            }
        }

        public ObservableCollection<DayConfig> ListDayBedConfig
        {
            get => _ListDayBedConfig;


            set
            {
                _ListDayBedConfig = value;

                OnPropertyChanged(nameof(ListDayBedConfig));
            }
        }

        public ICommand UpdateTimeConfig => new Command(UpdateTimeConfigasync);

        public ICommand ReturnHome => new Command(ReturnHomeasync);

        public PTimeConfigViewModel(ITimeConfigServices timeConfigServices)
        {
            this.timeConfigServices = timeConfigServices;
            this.HeaderTitle = "Plages horaires";
            this.IsVisibleIconMenuLeft = true;
            this.IconMenuLeft = "returnArrow.png";
            // Loading runs off the UI thread so the constructor returns at once; the lists stay
            // empty until the server replies.
            Task.Run(() =>
            {
                GetInfo();
            });
            
        }

        /// <summary>
        /// The three loaders are async void, so they start one after another without being awaited
        /// and their requests run together. This try block only sees errors thrown before each
        /// loader's first await; later errors are handled inside each loader.
        /// </summary>
        private void GetInfo()
        {
            try
            {
                GetWorkTime();
                GetFunTime();
                GetBedTime();
            }
            catch (Exception ex)
            {
                ExceptionsMsgs.DisplayMsg(ex.Message, this.GetType().Name);
            }
        }

        /// <summary>
        /// IsBusy drops a second tap while a save is running. SaveTimeConfigAsync catches its own
        /// exceptions, so IsBusy is always reset afterwards.
        /// </summary>
        private async void UpdateTimeConfigasync()
        {
            if (IsBusy) { return; }
            IsBusy = true;
         
            await SaveTimeConfigAsync();
            IsBusy = false;

        }

        private async Task SaveTimeConfigAsync() 
        {
            try
            {
         
                // Any active work slot that starts after it ends stops the save with no message.
                if (ListDayWorkConfig.Where(x => x.StartTime > x.EndTime && x.IsActivate).Count() > 0)
                {
                    return;
                }

                // An active bed slot must start at or after its end, because it crosses midnight.
                // For example, 21:00–07:00 passes, while 13:00–14:00 stops the save with no
                // message.
                if (ListDayBedConfig.Where(x => x.StartTime < x.EndTime && x.IsActivate).Count() > 0)
                {
                    return;
                }


                if (ListDayFunConfig.Where(x => x.StartTime > x.EndTime && x.IsActivate).Count() > 0)
                {
                    return;
                }



                List<DayConfig> AllDayConfig = new List<DayConfig>();
                List<DayConfig> ListBedConfig = new List<DayConfig>();

                AllDayConfig.AddRange(ListDayWorkConfig);
                AllDayConfig.AddRange(ListDayFunConfig);

                foreach (var item in ListDayBedConfig)
                {
                    ListBedConfig.Add(item);
                }

                // Each bed slot is checked as two pieces. The slot 21:00–07:00 becomes
                // 21:00–23:59:59 and 00:00–07:00. Both pieces keep the same DayReferenceId, so
                // they are checked against the same day's work and fun slots.
                var ListBedConfigUtilIn23 = ListBedConfig.Select(c => new DayConfig
                {
                    StartTime = c.StartTime,
                    EndTime = new TimeSpan(23, 59, 59),
                    IsActivate = c.IsActivate,
                    Timeconfig = c.Timeconfig,
                    DayReference=c.DayReference,
                    DayReferenceId=c.DayReferenceId
                });

                // These copies do not carry the Id and are used only for the overlap check. What
                // gets sent is built later from the original lists.
                var ListBedConfigUtil = ListBedConfig.Select(c => new DayConfig
                {
                    StartTime = new TimeSpan(00, 00, 00),
                    EndTime = c.EndTime,
                    IsActivate = c.IsActivate,
                    Timeconfig = c.Timeconfig,
                    DayReference = c.DayReference,
                    DayReferenceId = c.DayReferenceId
                });


                AllDayConfig.AddRange(ListBedConfigUtilIn23);
                AllDayConfig.AddRange(ListBedConfigUtil);

                // Only active slots, the split bedtime copies included, take part in the check.
                var AllConfigActivated = AllDayConfig.Where(x => x.IsActivate).ToList();

                // Overlaps are checked only within one day, because slots with different
                // DayReferenceId values are never compared.
                var AllConfigActivatedConfigOfDay = AllConfigActivated.GroupBy(x => x.DayReferenceId).ToList();

                foreach (var item in AllConfigActivatedConfigOfDay)
                {
                    TimeModel timeModel = DoesNotOverlap(item);
                    // A NoOverlap value of false means an overlap or an inverted slot was found.
                    if (!timeModel.NoOverlap)
                    {
                        // The toast names the day from the first slot in the group and the slot
                        // type from DoesNotOverlap. The save then stops at the first failing day.
                        string dayName = item.First().DayReference.Name;               
                        App.ShowCustomToast($"{dayName} : certaines plages se chevauchent, vérifier la plage {timeModel.NameTimeConfig}", Color.White, Color.Red);
                        return;
                    }
                }

                // Inactive slots are sent too, so the server receives each slot's IsActivate flag,
                // and bed slots are sent unsplit.
                List<DayConfig> DayConfigToUpdate = new List<DayConfig>();
                DayConfigToUpdate.AddRange(ListDayWorkConfig);
                DayConfigToUpdate.AddRange(ListDayFunConfig);
                DayConfigToUpdate.AddRange(ListDayBedConfig);


                List<DayConfigUpdate> dayConfigModels = DayConfigToUpdate.Select(x => new DayConfigUpdate
                {
                    StartTime = x.StartTime,
                    EndTime = x.EndTime,
                    IsActivate = x.IsActivate,
                    Id = x.Id                  
                }).ToList();       

                ResponseMessageObject response = await timeConfigServices.UpdateTimeConfig(dayConfigModels);

                // Success needs both an HTTP 200 status and a MyObject that converts to true. Any
                // other reply shows nothing and keeps the page open.
                if (response.StatusCode == HttpStatusCode.OK && Convert.ToBoolean(response.MyObject))
                {
                    App.ShowCustomToast("Modifications enregistrées", Color.White, Color.FromHex("#00FF00"));
                    await App.Current.MainPage.Navigation.PopAsync();
                }
                   

            }
            catch (Exception ex)
            {
                ExceptionsMsgs.DisplayMsg(ex.Message, this.GetType().Name);
            }

        }

        private async void GetFunTime()
        {
            try
            {
                ResponseMessageObject response  = await timeConfigServices.GetTimeConfigByIdChild(StaticList.ChildItemClicked.Id, "f");

                
                if (response.StatusCode == HttpStatusCode.OK)
                {
                    // An empty list from the server leaves the current collection as it is. A
                    // non-empty list replaces it, sorted by the day's Order.
                    var temp = response.MyObject as List<DayConfig>;
                    if (temp.Count != 0)
                        ListDayFunConfig = new ObservableCollection<DayConfig>(temp.OrderBy(x => x.DayReference.Order));

                }
            }
            catch (Exception ex)
            {
                ExceptionsMsgs.DisplayMsg(ex.Message, this.GetType().Name);
            }
        }

        private async void GetWorkTime()
        {
            try
            {

                ResponseMessageObject response = await timeConfigServices.GetTimeConfigByIdChild(StaticList.ChildItemClicked.Id, "w");


                if (response.StatusCode == HttpStatusCode.OK)
                {
                    var temp = response.MyObject as List<DayConfig>;
                    if (temp.Count != 0)
                        ListDayWorkConfig = new ObservableCollection<DayConfig>(temp.OrderBy(x => x.DayReference.Order));

                }
            }
            catch (Exception ex)
            {
                ExceptionsMsgs.DisplayMsg(ex.Message, this.GetType().Name);
            }
        }

        private async void GetBedTime()
        {
            try
            {

                ResponseMessageObject response = await timeConfigServices.GetTimeConfigByIdChild(StaticList.ChildItemClicked.Id, "b");


                if (response.StatusCode == HttpStatusCode.OK)
                {
                    var temp = response.MyObject as List<DayConfig>;
                    if (temp.Count != 0)
                        ListDayBedConfig = new ObservableCollection<DayConfig>(temp.OrderBy(x => x.DayReference.Order));

                }
            }
            catch (Exception ex)
            {
                ExceptionsMsgs.DisplayMsg(ex.Message, this.GetType().Name);
            }
        }

        /// <summary>
        /// Sorts the slots by start time and compares each start with the end of the slot just
        /// before it. For example, 08:00–12:00 followed by 11:00–14:00 fails at 11:00 &lt; 12:00
        /// and reports the second slot's Timeconfig name. The slots 08:00–12:00 and 12:00–14:00
        /// pass, because touching ends are allowed by the strict comparison.
        /// </summary>
        private TimeModel DoesNotOverlap(IEnumerable<DayConfig> dayConfigs)
        {
            // TimeSpan.MinValue means the first slot in order can only fail the inverted-slot
            // test.
            TimeSpan EndTime = TimeSpan.MinValue;
            foreach (var item in dayConfigs.OrderBy(x=>x.StartTime))
            {
                if (item.StartTime > item.EndTime)                
                    return new TimeModel { NoOverlap = false, NameTimeConfig = item.Timeconfig.Name };
                
                if (item.StartTime < EndTime)
                {
                    return new TimeModel { NoOverlap = false,NameTimeConfig=item.Timeconfig.Name };
                }

                EndTime = item.EndTime;
            }
            return new TimeModel { NoOverlap = true,NameTimeConfig=string.Empty};
        }
        private async void ReturnHomeasync(object obj)
        {


            await App.Current.MainPage.Navigation.PopAsync();
        }



     
    }

    /// <summary>
    /// The result of DoesNotOverlap: NoOverlap is true when the day passes. NameTimeConfig names
    /// the failing slot's Timeconfig, or is empty on success.
    /// </summary>
    public class TimeModel
    {
        public bool NoOverlap { get; set; }
        public string NameTimeConfig { get; set; }
    }
}
