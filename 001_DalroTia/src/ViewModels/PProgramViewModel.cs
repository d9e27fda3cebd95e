/*
 * Shows the educational programs of the selected child and lets the user tick them. GetInfo is
 * started in the background by the constructor. It loads the programs and the school-year label
 * and id, and writes the ids of programs already marked selected to
 * StaticList.ListIdProgramSelected. Each toggle through SelectProgram flips one program and
 * rebuilds that shared list, so the list matches the ticked items after every toggle.
 */
using DalroTia.Interfaces;
using DalroTia.Models;
using DalroTia.RestClients;
using DalroTia.Utils;
using DalroTia.Views;
using Plugin.Settings;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace DalroTia.ViewModels
{
    public class PProgramViewModel : BaseViewModel
    {
        public readonly IStaticDataServices _IStaticDataServices;
        Program ItemSelected;
        public ObservableCollection<CursusYear> CursusYearList;
        private ObservableCollection<Program> _ListProgram;
        string schoolYearLabel;
        public ICommand SelectionChangedItem { get; set; }

        public ICommand SelectProgram { get; set; }

        public ICommand LeftMenuCommand => new Command(ReturnAsync);

        private async void ReturnAsync(object obj)
        {
            await Application.Current.MainPage.Navigation.PopAsync();
        }


        public ObservableCollection<Program> ListProgram
        {
            get { return _ListProgram; }
            set
            {
                _ListProgram = value;
                OnPropertyChanged("ListProgram");
            }
        }

        public string SchoolYearLabel
        {
            get { return schoolYearLabel; }
            set
            {
                schoolYearLabel = value;
                OnPropertyChanged("SchoolYearLabel");
            }
        }

        public PProgramViewModel(IStaticDataServices staticDataServices)
        {

            _IStaticDataServices = staticDataServices;


            HeaderTitle = "Contenu éducatif";

            IsVisibleIconMenuLeft = true;
            IconMenuLeft = "returnArrow.png";

            // The command parameter must be an int program id, because the command is typed
            // Command<int>.
            SelectProgram = new Command<int>((q) =>
            {
                SelectProgramasync(q);
            });

            // Opens the subjects of the ticked programs, for a new subject choice.
            SelectionChangedItem = new Command(async () =>
            {
                StaticList.configSubjects = new ConfigSubjects();
                await NavigateToPageWithLoading(new PSubjectPage());
            });

            Task.Run(() =>
            {
                GetInfo();
            });
        }

        public async void GetInfo()
        {
            try
            {
                ResponseMessageObject response = await _IStaticDataServices.GetProgramsList(StaticList.PChildClickedId);
                if (response.StatusCode == HttpStatusCode.OK)
                {
                    // The school-year id also goes to StaticList, for use beyond this page.
                    // ListProgram is replaced whole rather than edited, so the binding sees a
                    // single change.
                    ChildSubjects childSubjects = response.MyObject as ChildSubjects;
                    SchoolYearLabel = childSubjects.SchoolYearLabel;
                    StaticList.IdSchoolYear = childSubjects.IdSchoolYear;
                    ListProgram = new ObservableCollection<Program>(childSubjects.Subjects);
                    // Seeds the shared selection from the server's IsSelected flags, so programs
                    // already chosen show as ticked and are counted before the user changes
                    // anything.
                    StaticList.ListIdProgramSelected = ListProgram.Where(x => x.IsSelected).Select(x => x.Id).ToList();
                }
            }
            catch (Exception ex)
            {
                ExceptionsMsgs.DisplayMsg(ex.Message, this.GetType().Name);
            }

        }

        /// <summary>
        /// Toggles the program with the given id and recomputes the selected ids from the whole
        /// list. Example: with ids 4, 7 and 9 and only 7 selected, IdProgram 9 gives [7, 9], and a
        /// second call gives [7]. An unknown id changes nothing. ListProgram must be loaded first,
        /// because it is null until GetInfo succeeds.
        /// </summary>
        public async void SelectProgramasync(int IdProgram)
        {
            var programSelected = ListProgram.FirstOrDefault(x => x.Id == IdProgram);
            if (programSelected != null)
            {
                programSelected.IsSelected = !programSelected.IsSelected;
                StaticList.ListIdProgramSelected = ListProgram.Where(x => x.IsSelected).Select(x => x.Id).ToList();
            }
        }

    }
}
