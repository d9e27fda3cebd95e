/*
 * Edits an existing child's profile. It loads the child held in StaticList.ChildItemClicked and
 * the cursus list from IAddChildServices, fills the form, and sends a ChildUpdate back through the
 * same service. The selection setters call into each other: choosing a cursus rebuilds the
 * school-year list, may clear the chosen school year and recolors the cursus items, while choosing
 * an avatar replaces the image. The IsValid* flags start true. CheckInputs sets the flag of the
 * first missing field to false, and a setter sets it back to true when it receives a usable value.
 * A successful update notifies the home page through MessagingCenter and pops this page.
 */
using DalroTia.Interfaces;
using DalroTia.Models;
using DalroTia.RestClients;
using DalroTia.Utils;
using DalroTia.Views;
using Plugin.Media;
using Plugin.Media.Abstractions;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace DalroTia.ViewModels
{
    public class PEditChildViewModel : BaseViewModel
    {
        #region Properties


        /// <summary>
        /// Service used both to load the cursus list in GetInfo and to send the update; assigned
        /// once in the constructor.
        /// </summary>
        public readonly IAddChildServices addChildServices;

        bool isBoy;
        public bool IsBoy
        {
            get { return isBoy; }
            set
            {
                isBoy = value;
                OnPropertyChanged("IsBoy");
            }
        }
        bool isGirl;
        public bool IsGirl
        {
            get { return isGirl; }
            set
            {
                isGirl = value;
                OnPropertyChanged("IsGirl");
            }
        }
        bool hasChildren;
        public bool HasChildren
        {
            get { return hasChildren; }
            set
            {
                hasChildren = value;
                OnPropertyChanged("HasChildren");
            }
        }

        MediaFile file;

        /// <summary>
        /// Photo file name sent in the update; computed just before the request is built.
        /// </summary>
        string NamePhotoUpload;
        /// <summary>
        /// Holds "Boy" or "Girl", as set by BoySelected or GirlSelected, and is sent as the
        /// update's Gender; CheckInputs treats null or empty as no choice made.
        /// </summary>
        string Gendre;

        public ImageSource _ImagePath { get; set; }
        /// <summary>
        /// A non-null image marks the image as valid, while null leaves IsValidImage unchanged;
        /// CheckInputs never tests the image.
        /// </summary>
        public ImageSource ImagePath
        {
            get { return _ImagePath; }
            set
            {
                _ImagePath = value;
                OnPropertyChanged("ImagePath");
                if (_ImagePath != null)
                {
                    IsValidImage = true;
                }
            }
        }

        public bool _VisiUpdatePhoto = true;
        public bool VisiUpdatePhoto
        {
            get { return _VisiUpdatePhoto; }
            set
            {
                _VisiUpdatePhoto = value;
                OnPropertyChanged("VisiUpdatePhoto");
            }
        }

        public ObservableCollection<CursusYear> CursusYearList;
        public ObservableCollection<CursusYear> _CursusList;
        public ObservableCollection<CursusYear> CursusList
        {
            get { return _CursusList; }
            set
            {
                _CursusList = value;
                OnPropertyChanged("CursusList");
            }
        }

        public CursusYear _CursusSelected;
        /// <summary>
        /// Null assignments are ignored, so a cursus can be replaced but never cleared. A new
        /// cursus first rebuilds SchoolYearsList from its SchoolYears, then drops the chosen school
        /// year if the new list does not contain it, then moves the highlight; ChangeColorCursus
        /// reads CursusSelected, so the field must be set first.
        /// </summary>
        public CursusYear CursusSelected
        {
            get
            {
                return _CursusSelected;
            }
            set
            {
                if (value != null)
                {
                    _CursusSelected = value;
                    IsValidCursus = true;
                    ListCursusClicked();
                    // Example: switching to a cursus whose school years exclude the chosen one
                    // sets SchoolYearSelected to null, which also reruns ChangeColorSchoolYear on
                    // the new list.
                    if (SchoolYearSelected != null && !SchoolYearsList.Contains(SchoolYearSelected))
                        SchoolYearSelected = null;
                    ChangeColorCursus();
                }
            }
        }

        public string _AgeSelected;
        /// <summary>
        /// Kept as text and parsed with Convert.ToInt32 only when the update is built, where a
        /// non-numeric value throws and is reported by the catch in UpdateChildParent.
        /// </summary>
        public string AgeSelected
        {
            get { return _AgeSelected; }
            set
            {
                _AgeSelected = value;
                if (!string.IsNullOrEmpty(_AgeSelected))
                {
                    IsValidAge = true;
                }
                OnPropertyChanged("AgeSelected");
            }
        }

        public SchoolYear _SchoolYearSelected;
        /// <summary>
        /// Null is stored here, unlike in CursusSelected, but only a non-null value marks the field
        /// valid; in both cases the school-year highlight is recomputed.
        /// </summary>
        public SchoolYear SchoolYearSelected
        {
            get { return _SchoolYearSelected; }
            set
            {
                _SchoolYearSelected = value;
                if (_SchoolYearSelected != null)
                {
                    IsValidSchoolYear = true;
                }
                ChangeColorSchoolYear();
            }
        }

        public Avatars _AvatarSelected;
        /// <summary>
        /// Picking an avatar replaces ImagePath with the avatar's UriImage, which also marks the
        /// image as valid.
        /// </summary>
        public Avatars AvatarSelected
        {
            get { return _AvatarSelected; }
            set
            {
                _AvatarSelected = value;
                AvatarClicked();
            }
        }

        public ObservableCollection<SchoolYear> _SchoolYearsList;
        public ObservableCollection<SchoolYear> SchoolYearsList
        {
            get { return _SchoolYearsList; }
            set
            {
                _SchoolYearsList = value;
                OnPropertyChanged("SchoolYearsList");
            }
        }

        public ObservableCollection<Avatars> _AvatarsList;
        public ObservableCollection<Avatars> AvatarsList
        {
            get { return _AvatarsList; }
            set
            {
                _AvatarsList = value;
                OnPropertyChanged("AvatarsList");
            }
        }
        /// <summary>
        /// The label and the list are switched as a pair: GetInfo shows the label and hides the
        /// list, and ListCursusClicked swaps them once a cursus is chosen.
        /// </summary>
        public bool _SchoolYearLabelVisisbility;
        public bool SchoolYearLabelVisisbility
        {
            get { return _SchoolYearLabelVisisbility; }
            set
            {
                _SchoolYearLabelVisisbility = value;
                OnPropertyChanged("SchoolYearLabelVisisbility");
            }
        }

        public bool _SchoolYearListVisisbility;
        public bool SchoolYearListVisisbility
        {
            get { return _SchoolYearListVisisbility; }
            set
            {
                _SchoolYearListVisisbility = value;
                OnPropertyChanged("SchoolYearListVisisbility");
            }
        }

        public string _FullNameChild;
        public string FullNameChild
        {
            get { return _FullNameChild; }
            set
            {
                _FullNameChild = value;
                if (!string.IsNullOrEmpty(_FullNameChild))
                {
                    IsValidFullName = true;
                }
                OnPropertyChanged("FullNameChild");
            }
        }

        public string _MyDraggableView;
        public string MyDraggableView
        {
            get { return _MyDraggableView; }
            set
            {
                _MyDraggableView = value;
                OnPropertyChanged("MyDraggableView");
            }
        }

        /// <summary>
        /// Background colors of the two gender buttons. Both start unselected; BoySelected or
        /// GirlSelected gives one of them the highlight color and resets the other.
        /// </summary>
        public string _BackgroundBoy = "#D6F2FF";
        public string BackgroundBoy
        {
            get { return _BackgroundBoy; }
            set
            {
                _BackgroundBoy = value;
                OnPropertyChanged("BackgroundBoy");
            }

        }

        /// <summary>
        /// Validation flags start true so that no error shows before the first save attempt.
        /// </summary>
        bool isValidImage = true;
        public bool IsValidImage
        {
            get { return isValidImage; }
            set
            {
                isValidImage = value;
                OnPropertyChanged("IsValidImage");
            }
        }
        bool isValidFullName = true;
        public bool IsValidFullName
        {
            get { return isValidFullName; }
            set
            {
                isValidFullName = value;
                OnPropertyChanged("IsValidFullName");
            }
        }
        bool isValidAge = true;
        public bool IsValidAge
        {
            get { return isValidAge; }
            set
            {
                isValidAge = value;
                OnPropertyChanged("IsValidAge");
            }
        }
        bool isValidCursus = true;
        public bool IsValidCursus
        {
            get { return isValidCursus; }
            set
            {
                isValidCursus = value;
                OnPropertyChanged("IsValidCursus");
            }
        }
        bool isValidSchoolYear = true;
        public bool IsValidSchoolYear
        {
            get { return isValidSchoolYear; }
            set
            {
                isValidSchoolYear = value;
                OnPropertyChanged("IsValidSchoolYear");
            }
        }
        bool isValidGendre = true;
        public bool IsValidGendre
        {
            get { return isValidGendre; }
            set
            {
                isValidGendre = value;
                OnPropertyChanged("IsValidGendre");
            }
        }
        public string _BackgroundGirl = "#D6F2FF";
        public string BackgroundGirl
        {
            get { return _BackgroundGirl; }
            set
            {
                _BackgroundGirl = value;
                OnPropertyChanged("BackgroundGirl");
            }

        }
        #endregion
        /// <summary>
        /// Each read of these properties builds a new Command bound to its handler.
        /// </summary>
        public ICommand UpdateChildCommand => new Command(UpdateChildParent);

        public ICommand BoyGender => new Command(BoySelected);
        public ICommand GirlGender => new Command(GirlSelected);

        /// <summary>
        /// Child being edited. It supplies the initial form values, plus the Id and the fallback
        /// Photo used in the update.
        /// </summary>
        ChildParent child;

        public PEditChildViewModel(IAddChildServices addChildServices)
        {
            this.addChildServices = addChildServices;

            // When ChildItemClicked is null, child stays null; GetInfo then throws when it reads
            // child and reports the error through its catch.
            if (StaticList.ChildItemClicked != null)
            {
                child = StaticList.ChildItemClicked;
            }

            HeaderTitle = "Coordonnées du jeune galleTecien";

            IsVisibleIconMenuLeft = true;
            IconMenuLeft = "returnArrow.png";

            // GetInfo runs on a thread-pool task that is not awaited, so the constructor returns
            // before the form is filled and the property changes are raised from that task.
            Task.Run(() => GetInfo());
        }

        /// <summary>
        /// Loads the cursus list first, then copies the child's values into the bound properties.
        /// CursusSelected must be set before SchoolYearSelected, because its setter fills
        /// SchoolYearsList and the school year is looked up in the chosen cursus's SchoolYears.
        /// </summary>
        async Task GetInfo()
        {
            try
            {
                SchoolYearLabelVisisbility = true;
                SchoolYearListVisisbility = false;
                AvatarsList = new Avatars().AvatarList();
                var responseCursus = await addChildServices.GetListCursusYear();
                // MyObject is cast with as, so a payload of another type gives null; the
                // ObservableCollection constructor then throws and control reaches the catch.
                var cursus = responseCursus.MyObject as List<CursusYear>;
                CursusList = new ObservableCollection<CursusYear>(cursus);
                ImagePath = child.Photo;
                FullNameChild = child.FullName;
                SchoolYearLabelVisisbility = true;
                SchoolYearListVisisbility = false;
                AgeSelected = child.Age.ToString();
                AvatarsList = new Avatars().AvatarList();

                // Only the exact string "Boy" selects the boy button; any other gender value
                // selects girl.
                if (child.Gender.Equals("Boy"))
                {
                    BoySelected();
                }
                else
                {
                    GirlSelected();
                }
                CursusList = new ObservableCollection<CursusYear>(cursus);
                // Example: if the child's SchoolYear is 7 and only the second cursus has a school
                // year with Id 7, that cursus is selected. If none matches, the setter ignores the
                // null, CursusSelected stays null and the next line throws into the catch.
                CursusSelected = CursusList.FirstOrDefault(x => x.SchoolYears.Any(y => y.Id == child.SchoolYear));
                SchoolYearSelected = CursusSelected.SchoolYears.FirstOrDefault(x => x.Id == child.SchoolYear);
            }
            catch (Exception ex)
            {
                ExceptionsMsgs.DisplayMsg(ex.Message, GetType().Name);
            }
        }
        /// <summary>
        /// Swaps the school-year label for the list and fills the list with a fresh copy of the
        /// current cursus's school years; CursusSelected is non-null here because its setter only
        /// calls this for a non-null value.
        /// </summary>
        public async void ListCursusClicked()
        {
            SchoolYearLabelVisisbility = false;
            SchoolYearListVisisbility = true;
            SchoolYearsList = new ObservableCollection<SchoolYear>(CursusSelected.SchoolYears);
        }

        /// <summary>
        /// Records the gender, highlights the matching button, resets the other button and clears
        /// any gender error; GirlSelected does the same for the other choice.
        /// </summary>
        void BoySelected()
        {
            Gendre = "Boy";
            BackgroundBoy = "#18B8FF";
            BackgroundGirl = "#D6F2FF";
            IsBoy = true;
            IsGirl = false;
            IsValidGendre = true;
        }

        void GirlSelected()
        {
            Gendre = "Girl";
            BackgroundGirl = "#18B8FF";
            BackgroundBoy = "#D6F2FF";
            IsBoy = false;
            IsGirl = true;
            IsValidGendre = true;
        }


        /// <summary>
        /// Moves the highlight. The first cursus already carrying the highlight background is reset
        /// to white with grey text, and then the selected cursus is painted. Resetting first
        /// matters, because in the other order the newly painted item would be found and reset.
        /// Only one highlighted item is reset, so at most one is expected to carry the color.
        /// </summary>
        void ChangeColorCursus()
        {
            var item = CursusList.FirstOrDefault(x => x.Backgrouncolor == "#18B8FF");
            if (item != null)
            {
                item.Backgrouncolor = "#FFFFFF";
                item.Textcolor = "#6C6C6C";
            }
            CursusSelected.Backgrouncolor = "#18B8FF";
            CursusSelected.Textcolor = "#FFFFFF";
        }

        /// <summary>
        /// Same highlight move for school years; a null selection only clears the old highlight and
        /// leaves no item painted.
        /// </summary>
        void ChangeColorSchoolYear()
        {
            var item = SchoolYearsList.FirstOrDefault(x => x.Backgrouncolor == "#18B8FF");
            if (item != null)
            {
                item.Backgrouncolor = "#FFFFFF";
                item.Textcolor = "#6C6C6C";
            }
            if (SchoolYearSelected != null)
            {
                SchoolYearSelected.Backgrouncolor = "#18B8FF";
                SchoolYearSelected.Textcolor = "#FFFFFF";
            }
        }

        void AvatarClicked()
        {
            ImagePath = AvatarSelected.UriImage;
        }

        #region Add child 
        /// <summary>
        /// Checks the fields in a fixed order and stops at the first failure, so only one error
        /// flag goes false per attempt. Example: with an empty name and no age, only
        /// IsValidFullName becomes false; the age error appears on the next attempt, once the name
        /// is filled.
        /// </summary>
        bool CheckInputs()
        {
            if (string.IsNullOrEmpty(FullNameChild))
            {
                IsValidFullName = false;
                return false;
            }
            if (string.IsNullOrEmpty(AgeSelected))
            {
                IsValidAge = false;
                return false;
            }
            if (CursusSelected == null)
            {
                IsValidCursus = false;
                return false;
            }
            if (SchoolYearSelected == null)
            {
                IsValidSchoolYear = false;
                return false;
            }
            if (string.IsNullOrEmpty(Gendre))
            {
                IsValidGendre = false;
                return false;
            }
            return true;
        }

        /// <summary>
        /// IsBusy blocks a second run while a request is pending. It is reset after the try/catch,
        /// whether the update succeeds, fails validation or throws.
        /// </summary>
        async void UpdateChildParent()
        {
            if (IsBusy)
                return;
            IsBusy = true;

            try
            {
                if (CheckInputs())
                {
                    // Only a FileImageSource supplies a file name; any other source, or a null
                    // ImagePath, falls back to the child's stored Photo.
                    NamePhotoUpload = (ImagePath as FileImageSource)?.File ?? child.Photo;

                    // Description is always sent as the fixed text "Description".
                    ChildUpdate childUpdate = new ChildUpdate
                    {
                        Id = child.Id,
                        Age = Convert.ToInt32(AgeSelected),
                        Photo = NamePhotoUpload,
                        Gender = Gendre,
                        FullName = FullNameChild,
                        Description = "Description",
                        SchoolYear = SchoolYearSelected.Id,
                    };
                    ResponseMessageObject response = await addChildServices.UpdateChild(childUpdate);

                    // Any status other than OK leaves the page open and shows no message.
                    if (response.StatusCode == HttpStatusCode.OK)
                    {
                        // The response payload is stored as PChildClickedId, which
                        // PEducationWeeklyViewModel reads as the child id outside a child session;
                        // a payload that Convert.ToInt32 cannot handle throws into the catch
                        // before navigation.
                        StaticList.PChildClickedId = Convert.ToInt32(response.MyObject);
                        StaticList.NavigationFromHome = false;
                        // Notifies subscribers of the "PHomePage" message, with "FromEditChild" as
                        // the sender, before this page is popped.
                        MessagingCenter.Send("FromEditChild", "PHomePage");
                        await Application.Current.MainPage.Navigation.PopAsync();
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionsMsgs.DisplayMsg(ex.Message, GetType().Name);
            }
            IsBusy = false;
        }
        #endregion

        #region Buttons Clicked - navigation
        /// <summary>
        /// Pops this page without saving; it is bound through LeftMenuCommand to the left menu icon
        /// set in the constructor.
        /// </summary>
        private async void ReturnAsync()
        {
            await Application.Current.MainPage.Navigation.PopAsync();
        }

        public ICommand LeftMenuCommand => new Command(ReturnAsync);
        #endregion

    }
}
