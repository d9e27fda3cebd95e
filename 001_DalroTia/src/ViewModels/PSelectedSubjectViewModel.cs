/*
 * Shows the subjects of the program chosen on the previous screen and merges the user's selection
 * into the shared StaticList.configSubjects. The program is read from StaticList.ProgramSelected
 * on a background task after construction. Both save commands replace this program's subject ids
 * in the shared list with the ones now selected. SaveHome then opens the subject page, while
 * SaveChoices stays on the current one.
 */
using DalroTia.Utils;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;
using DalroTia.Models;
using DalroTia.Views;
using System;
using Xamarin.CommunityToolkit.Extensions;
using System.Collections.Generic;
using System.Threading.Tasks;
using DalroTia.RestClients;
using DalroTia.Interfaces;
using Rg.Plugins.Popup.Extensions;

namespace DalroTia.ViewModels
{
    public class PSelectedSubjectViewModel : BaseViewModel
    {
        Program _ProgramSubject;
        public ICommand SaveHome => new Command(SaveHomeasync);

        public ICommand SaveChoices => new Command(SaveChoicesasync);

        #region Constructor
        public PSelectedSubjectViewModel()
        {
            _ = Task.Run(() =>
             {
                 GetInfo();
             });
        }
        #endregion

        #region Binding
        public Program ProgramSubject
        {
            get => _ProgramSubject;
            set
            {
                _ProgramSubject = value;
                OnPropertyChanged(nameof(ProgramSubject));
            }
        }
        #endregion

        #region Methods

        public async void GetInfo()
        {
            ProgramSubject = StaticList.ProgramSelected;
        }

        /// <summary>
        /// Every tapped item is recorded, but an item whose IsVisibleSwitch is true does not open a
        /// page.
        /// </summary>
        public ICommand SelectedSubjectClicked => new Command<Program>(async (Program item) =>
        {
            StaticList.ProgramSelected = item;
            if (item.IsVisibleSwitch == true)
                return;

            await NavigateToPageWithLoading(new PSelectedSubjectPage());
           
        });

        /// Save informations 
        public async void SaveHomeasync()
        {
            //Query
            StaticList.configSubjects.IdChild = StaticList.PChildClickedId;
            // configSubjects and its SubjectIds must already exist, because a null here throws
            // inside an async void method.
            StaticList.configSubjects.IdSchoolYear = StaticList.IdSchoolYear;
            // Every id belonging to this program is removed first, and then only the selected ones
            // are added back, so deselected subjects drop out. For example, with the list [3,5,9]
            // and a program holding 5 and 9 with only 9 selected, the result is [3,9].
            StaticList.configSubjects.SubjectIds.RemoveAll(id => ProgramSubject.Subjects.Any(x => x.Id == id));
            StaticList.configSubjects.SubjectIds.AddRange(ProgramSubject.Subjects.Where(x => x.IsSelected == true).Distinct().Select(y => y.Id).ToList());


            await NavigateToPageWithLoading(new PSubjectPage());
        }

        /// Save informations 
        public async void SaveChoicesasync()
        {
            //Query
            StaticList.configSubjects.IdChild = StaticList.PChildClickedId;
            StaticList.configSubjects.IdSchoolYear = StaticList.IdSchoolYear;
            // This is the same replace step as SaveHomeasync, without the navigation.
            StaticList.configSubjects.SubjectIds.RemoveAll(id => ProgramSubject.Subjects.Any(x => x.Id == id));
            StaticList.configSubjects.SubjectIds.AddRange(ProgramSubject.Subjects.Where(x => x.IsSelected == true).Distinct().Select(y => y.Id).ToList());

        }
        #endregion
    }
}
