/*
 * Loads the subjects for the programs chosen earlier and lets the user open one program's subjects
 * or send the combined selection. On construction, a background task posts StaticList.IdSchoolYear
 * and ListIdProgramSelected to the static data service and wraps the returned programs in
 * ListProgramSubject. Choosing a program stores it in StaticList.ProgramSelected for the next
 * page. SendConfig posts StaticList.configSubjects, which that page fills.
 */
using DalroTia.Interfaces;
using DalroTia.Models;
using DalroTia.Utils;
using DalroTia.Views;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;
using System.Threading.Tasks;

namespace DalroTia.ViewModels
{
    public class PSubjectViewModel : BaseViewModel
    {
        public readonly IStaticDataServices _IStaticDataServices;

        public ICommand SendConfig => new Command(SendConfigasync);

        #region Properties

        ObservableCollection<Program> _ListProgramSubject;
        public ObservableCollection<Program> ListProgramSubject
        {
            get { return _ListProgramSubject; }
            set
            {
                _ListProgramSubject = value;
                OnPropertyChanged(nameof(ListProgramSubject));
            }
        }

        ObservableCollection<Subject> _ListChapter;
        public ObservableCollection<Subject> ListChapter
        {
            get { return _ListChapter; }
            set
            {
                _ListChapter = value;
                OnPropertyChanged(nameof(ListChapter));
            }
        }

        bool _IsBusy;
        /// <summary>
        /// Declared here with its own field and change notice, and set around the load in GetInfo.
        /// </summary>
        public bool IsBusy
        {
            get { return _IsBusy; }
            set
            {
                _IsBusy = value;
                OnPropertyChanged(nameof(IsBusy));
            }
        }


        #endregion

        #region Constructor
        public PSubjectViewModel(IStaticDataServices staticDataServices)
        {
            _IStaticDataServices = staticDataServices;

            _ = Task.Run(() =>
            {
                GetInfo();
            });
        }
        #endregion

        #region Methods

        public async void GetInfo()
        {
            try
            {
                IsBusy = true;
                SelectedPrograms selected = new SelectedPrograms() { IdSchoolYear = StaticList.IdSchoolYear, ProgramIds = StaticList.ListIdProgramSelected };
                var response = await _IStaticDataServices.GetListSubjectBySelectedPrograms(selected);

                var _GetListSubject = response.MyObject as List<Program>;

                // If MyObject is not a List<Program>, the cast yields null and the
                // ObservableCollection constructor throws ArgumentNullException, which the catch
                // reports.
                ListProgramSubject = new ObservableCollection<Program>(_GetListSubject);
            }
            catch (Exception ex)
            {
                ExceptionsMsgs.DisplayMsg(ex.Message, GetType().Name);
            }
            finally
            {
                // The finally block clears IsBusy on success and on failure alike.
                IsBusy = false;
            }
        }

        public ICommand SelectedSubjectClicked => new Command<Program>(async (Program item) =>
        {
            StaticList.ProgramSelected = item;

            await NavigateToPageWithLoading(new PSelectedSubjectPage());
            
        });

        /// Save informations 
        public async void SendConfigasync()
        {
            // Nothing is sent while the shared configuration is null.
            if(StaticList.configSubjects != null )
            { 
                // Duplicates are removed and the result is written back before posting, so the
                // stored list is deduplicated as well.
                StaticList.configSubjects.SubjectIds = StaticList.configSubjects.SubjectIds.Distinct().ToList();
                await _IStaticDataServices.PostListSubjects(StaticList.configSubjects);
            }
        }
        #endregion
    }
}
