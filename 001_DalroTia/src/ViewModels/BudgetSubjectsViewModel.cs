/*
 * Fetches the subject list from ICBadgetServices for the current child and
 * StaticList.IdSubjectEra, and exposes it together with the index the view should start at. The
 * constructor fires GetInfoAsync on a thread-pool task without awaiting it, so
 * Settings._childIdKey and StaticList.IdSubjectEra must be set before construction. ReturnCommand
 * pops the current page off the main navigation stack.
 */
using DalroTia.Interfaces;
using DalroTia.Models;
using DalroTia.RestClients;
using DalroTia.Utils;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace DalroTia.ViewModels
{
    public class BudgetSubjectsViewModel : BaseViewModel
    {       
        private ObservableCollection<SubjectPlanetInfo> _ListSubjectPlanetInfo;

        /// <summary>
        /// Position in ListSubjectPlanetInfo to start on; it stays 0 until a non-empty result
        /// arrives.
        /// </summary>
        int _IndexCurrennItem;
        public readonly ICBadgetServices _ICBadgetServices;

        public ICommand ReturnCommand
        {
            get
            {
                return new Command(ReturnAsync);
            }
        }

        private async void ReturnAsync(object obj)
        {
            await Application.Current.MainPage.Navigation.PopAsync();
        }

        public ObservableCollection<SubjectPlanetInfo> ListSubjectPlanetInfo
        {
            get
            {
                return _ListSubjectPlanetInfo;
            }
            set
            {
                _ListSubjectPlanetInfo = value;
                OnPropertyChanged("ListSubjectPlanetInfo");
            }
        }

        public int IndexCurrennItem
        {
            get
            {
                return _IndexCurrennItem;
            }
            set
            {
                _IndexCurrennItem = value;
                OnPropertyChanged("IndexCurrennItem");
            }
        }

        public BudgetSubjectsViewModel(ICBadgetServices cBadgetServices)
        {
            _ICBadgetServices = cBadgetServices;
            _ = Task.Run(() => GetInfoAsync());
        }

        private async Task GetInfoAsync()
        {
            ResponseMessageObject response = await _ICBadgetServices.GetListPlanetSubjectasync(Settings._childIdKey, StaticList.IdSubjectEra);
            // Any non-OK status leaves both the list and the index as they were.
            if (response.StatusCode == HttpStatusCode.OK)
            {
                List<SubjectPlanetInfo> listSubjectPlanetInfo = response.MyObject as List<SubjectPlanetInfo>;
                if (listSubjectPlanetInfo.Count == 0)
                {
                    ListSubjectPlanetInfo = new ObservableCollection<SubjectPlanetInfo>();
                    return;
                }
                else
                {
                    ListSubjectPlanetInfo = new ObservableCollection<SubjectPlanetInfo>(listSubjectPlanetInfo);
                    // Among the locked items, sorting by MaxDificulty and taking Last picks the
                    // one with the highest value: for locked items with MaxDificulty 1, 3 and 2,
                    // it picks the one with 3. OrderBy is stable, so on a tie the locked item that
                    // comes latest in list order wins.
                    SubjectPlanetInfo SubjectLockedInLast = ListSubjectPlanetInfo.Where(x => x.IsLocked == true).OrderBy(x=>x.MaxDificulty).Last();
                    // SubjectLockedInLast is an item taken from this same collection, so IndexOf
                    // returns its position in list order.
                    IndexCurrennItem = ListSubjectPlanetInfo.IndexOf(SubjectLockedInLast);
                }
            }
        }

    }
}
