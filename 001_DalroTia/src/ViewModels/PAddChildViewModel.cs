/*
 * Collects a new child's profile (avatar, full name, age, cursus with its school year, and
 * gender), then registers it through IAddChildServices. Each IsValid flag starts true. CheckInputs
 * turns the flag for the first missing field false, and the matching setter turns it back to true
 * once a usable value arrives. Choosing a cursus fills SchoolYearsList and swaps the placeholder
 * label for the list, and selections are shown by recolouring the chosen item. On success the
 * returned child id and activation code are stored in StaticList and the device-choice page opens.
 */
using DalroTia.Models;
using DalroTia.Interfaces;
using DalroTia.RestClients;
using DalroTia.Utils;
using DalroTia.Views;
using DalroTia.Views.BottomPopup;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Net.Http;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using Newtonsoft.Json;
using System.Net;
using Xamarin.Plugin.Calendar.Models;
using Rg.Plugins.Popup.Pages;
using System.Linq;
using Plugin.Media.Abstractions;
using Plugin.Media;
using System.IO;
using Plugin.Settings.Abstractions;
using Plugin.Settings;
using Xamarin.Essentials;

namespace DalroTia.ViewModels
{
    public class PAddChildViewModel : BaseViewModel
    {
        #region Fields
        /// <summary>
        /// Service used by GetInfo to fetch the cursus list and by AddChildParent to create the
        /// child.
        /// </summary>
        public readonly IAddChildServices _IAddChildServices;
        private bool isBoy;
        private bool isGirl;
        private bool hasChildren;
        public ObservableCollection<CursusYear> CursusYearList;
        MediaFile file;
        string NamePhotoUpload;
        /// <summary>
        /// Holds "Boy" or "Girl" once a gender button is tapped, and is sent as the child's Gender.
        /// It stays empty until then, which CheckInputs rejects.
        /// </summary>
        string Gendre;
        private bool _VisiUpdatePhoto;
        #endregion
        #region Command
        public ICommand AddChild => new Command(AddChildParent);
        public ICommand BoyGender => new Command(BoySelected);
        public ICommand GirlGender => new Command(GirlSelected);       
        #endregion
        #region Commands
        public bool IsBoy
        {
            get { return isBoy; }
            set
            {
                isBoy = value;
                OnPropertyChanged(nameof(IsBoy));
            }
        }
        public bool IsGirl
        {
            get { return isGirl; }
            set
            {
                isGirl = value;
                OnPropertyChanged(nameof(IsGirl));
            }
        }
        public bool HasChildren
        {
            get { return hasChildren; }
            set
            {
                hasChildren = value;
                OnPropertyChanged(nameof(HasChildren));
            }
        }
        public ImageSource _ImagePath { get; set; }

        public ImageSource ImagePath
        {
            get => _ImagePath;
            set
            {
                _ImagePath = value;
                OnPropertyChanged(nameof(ImagePath));
            }
        }

        public bool VisiUpdatePhoto
        {
            get { return _VisiUpdatePhoto; }
            set
            {
                _VisiUpdatePhoto = value;
                OnPropertyChanged(nameof(VisiUpdatePhoto));
            }
        }
        public ObservableCollection<CursusYear> _CursusList;
        public ObservableCollection<CursusYear> CursusList
        {
            get => _CursusList;
            set
            {
                _CursusList = value;
                OnPropertyChanged(nameof(CursusList));
            }
        }
        public CursusYear _CursusSelected;
        public CursusYear CursusSelected
        {
            get => _CursusSelected;
            set
            {
                // A null assignment is ignored, so the last chosen cursus stays. A new cursus
                // marks the field valid, refills SchoolYearsList from it, clears any chosen school
                // year the new list does not contain, then moves the highlight to the new cursus.
                if (value != null)
                {
                    _CursusSelected = value;
                    IsValidCursus = true;
                    ListCursusClicked();
                    // Clearing goes through the SchoolYearSelected setter, which also removes any
                    // highlight left in the new list.
                    if (SchoolYearSelected != null && !SchoolYearsList.Contains(SchoolYearSelected))
                        SchoolYearSelected = null;
                    ChangeColorCursus();
                }
            }
        }
        public string _AgeSelected;
        public string AgeSelected
        {
            get => _AgeSelected;
            set
            {
                _AgeSelected = value;
                // Only non-empty text clears the error here. Whether it is a number is checked
                // later by CheckInputs, so "9a" shows as valid until a submit attempt.
                if (!string.IsNullOrEmpty(_AgeSelected))
                {
                    IsValidAge = true;
                }
                OnPropertyChanged(nameof(AgeSelected));
            }
        }
        public SchoolYear _SchoolYearSelected;
        public SchoolYear SchoolYearSelected
        {
            get => _SchoolYearSelected;
            set
            {
                _SchoolYearSelected = value;
                // Null leaves the validity flag unchanged but still recolours, so clearing the
                // selection removes the old highlight.
                if (_SchoolYearSelected != null)
                {
                    IsValidSchoolYear = true;
                }
                ChangeColorSchoolYear();
            }
        }
        public Avatars _AvatarSelected;
        public Avatars AvatarSelected
        {
            get => _AvatarSelected;
            set
            {
                // Tapping an avatar shows it as the photo. CheckInputs treats a non-null value
                // here as proof that a photo was chosen.
                _AvatarSelected = value;
                AvatarClicked();
            }
        }
        public ObservableCollection<SchoolYear> _SchoolYearsList;
        public ObservableCollection<SchoolYear> SchoolYearsList
        {
            get => _SchoolYearsList;
            set
            {
                _SchoolYearsList = value;
                OnPropertyChanged(nameof(SchoolYearsList));
            }
        }
        public ObservableCollection<Avatars> _AvatarsList;

        public ObservableCollection<Avatars> AvatarsList
        {
            get => _AvatarsList;
            set
            {
                _AvatarsList = value;
                OnPropertyChanged(nameof(AvatarsList));
            }
        }
        public bool _SchoolYearLabelVisisbility;
        public bool SchoolYearLabelVisisbility
        {
            get => _SchoolYearLabelVisisbility;
            set
            {
                _SchoolYearLabelVisisbility = value;
                OnPropertyChanged(nameof(SchoolYearLabelVisisbility));
            }
        }
        public bool _SchoolYearListVisisbility;
        public bool SchoolYearListVisisbility
        {
            get => _SchoolYearListVisisbility;
            set
            {
                _SchoolYearListVisisbility = value;
                OnPropertyChanged(nameof(SchoolYearListVisisbility));
            }
        }
        public string _FullNameChild;
        public string FullNameChild
        {
            get { return _FullNameChild; }
            set
            {
                _FullNameChild = value;
                // Whitespace-only text counts as filled, both here and in CheckInputs, since both
                // use IsNullOrEmpty.
                if (!string.IsNullOrEmpty(_FullNameChild))
                {
                    IsValidFullName = true;
                }
                OnPropertyChanged(nameof(FullNameChild));
            }
        }
        public string _MyDraggableView;
        public string MyDraggableView
        {
            get { return _MyDraggableView; }
            set
            {
                _MyDraggableView = value;
                OnPropertyChanged(nameof(MyDraggableView));
            }
        }

        /// <summary>
        /// Both gender backgrounds start in the pale colour; a tap turns the chosen one accent
        /// blue.
        /// </summary>
        public string _BackgroundBoy = "#D6F2FF";

        public string BackgroundBoy
        {
            get { return _BackgroundBoy; }
            set
            {
                _BackgroundBoy = value;
                OnPropertyChanged(nameof(BackgroundBoy));
            }
        }
        public string _BackgroundGirl = "#D6F2FF";
        /// <summary>
        /// All validity flags start true, so no error shows before the first submit attempt.
        /// </summary>
        private bool isValidImage = true;
        private bool isValidFullName = true;
        private bool isValidAge = true;
        private bool isValidCursus = true;
        private bool isValidSchoolYear = true;
        private bool isValidGendre = true;

        public bool IsValidImage
        {
            get { return isValidImage; }
            set
            {
                isValidImage = value;
                OnPropertyChanged(nameof(IsValidImage));
            }
        }
        public bool IsValidFullName
        {
            get { return isValidFullName; }
            set
            {
                isValidFullName = value;
                OnPropertyChanged(nameof(IsValidFullName));
            }
        }
        public bool IsValidAge
        {
            get { return isValidAge; }
            set
            {
                isValidAge = value;
                OnPropertyChanged(nameof(IsValidAge));
            }
        }
        public bool IsValidCursus
        {
            get { return isValidCursus; }
            set
            {
                isValidCursus = value;
                OnPropertyChanged(nameof(IsValidCursus));
            }
        }
        public bool IsValidSchoolYear
        {
            get { return isValidSchoolYear; }
            set
            {
                isValidSchoolYear = value;
                OnPropertyChanged(nameof(IsValidSchoolYear));
            }
        }
        public bool IsValidGendre
        {
            get { return isValidGendre; }
            set
            {
                isValidGendre = value;
                OnPropertyChanged(nameof(IsValidGendre));
            }
        }
        public string BackgroundGirl
        {
            get { return _BackgroundGirl; }
            set
            {
                _BackgroundGirl = value;
                OnPropertyChanged(nameof(BackgroundGirl));
            }
        }
        #endregion
        #region Constructor
        public PAddChildViewModel(IAddChildServices addChildServices)
        {
            _IAddChildServices = addChildServices;
            HeaderTitle = "Coordonnées du jeune galleTecien";
            IsVisibleIconMenuLeft = true;
            IconMenuLeft = "returnArrow.png";
            // GetInfo runs on a thread-pool task, so the constructor returns before the cursus
            // list arrives.
            Task.Run(()=>GetInfo());
        }
        public ICommand LeftMenuCommand => new Command(ReturnAsync);
        private async void ReturnAsync()
        {
            await Application.Current.MainPage.Navigation.PopAsync(true);
        }

        /// <summary>
        /// Sets the placeholder image, hides the school-year list until a cursus is chosen, loads
        /// the avatars and fetches the cursus list. If MyObject is not a List&lt;CursusYear&gt;,
        /// the as cast gives null and the ObservableCollection constructor throws. That lands in
        /// the catch and is reported through ExceptionsMsgs.
        /// </summary>
        private async Task GetInfo()
        {
            try
            {
                ImagePath = "UploadPh.png";
                SchoolYearLabelVisisbility = true;
                SchoolYearListVisisbility = false;
                AvatarsList = new Avatars().AvatarList();
                var result = await _IAddChildServices.GetListCursusYear();
                var resultProduct = result.MyObject as List<CursusYear>;
                CursusList = new ObservableCollection<CursusYear>(resultProduct);
            }
            catch (Exception ex)
            {
                ExceptionsMsgs.DisplayMsg(ex.Message, this.GetType().Name);
            }
        }
        #endregion
        #region declancher data qui provient des param de bd en Json
        /// <summary>
        /// Called from the CursusSelected setter after the new cursus is stored. It copies the
        /// cursus's SchoolYears into a new collection and shows the list in place of the label.
        /// </summary>
        public async void ListCursusClicked()
        {
            SchoolYearLabelVisisbility = false;
            SchoolYearListVisisbility = true;           
            SchoolYearsList = new ObservableCollection<SchoolYear>(CursusSelected.SchoolYears);
           
        }
        #endregion

        #region method
        /// <summary>
        /// Boy and girl are exclusive: each tap sets Gendre, gives its own button the accent colour
        /// and the other the pale one, and flips both flags.
        /// </summary>
        private void BoySelected()
        {
            Gendre = "Boy";
            this.BackgroundBoy = "#18B8FF";
            this.BackgroundGirl = "#D6F2FF";
            IsBoy = true;
            IsGirl = false;
            IsValidGendre = true;
        } 
        private void GirlSelected()
        {
            Gendre = "Girl";
            this.BackgroundGirl = "#18B8FF";
            this.BackgroundBoy = "#D6F2FF";
            IsBoy = false;
            IsGirl = true;
            IsValidGendre = true;
        }      
        /// <summary>
        /// IsBusy blocks a second submit while the request is pending and is cleared on every path.
        /// Nothing is sent unless CheckInputs passes, and a non-OK status leaves the page as it is.
        /// </summary>
        private async void AddChildParent()
        {
            if (IsBusy) return;
            IsBusy = true;
            try
            {
                if (CheckInputs())
                {
                    var child = new Child();
                    // The photo name is the file of the current image source, which after
                    // CheckInputs comes from the chosen avatar.
                    NamePhotoUpload = (ImagePath as FileImageSource).File;
                    // CheckInputs let only a whole number through: "9" becomes 9.
                    child.Age = Convert.ToInt32(AgeSelected);
                    child.Photo = NamePhotoUpload;
                    child.Gender = Gendre;
                    child.FullName = FullNameChild;
                    child.Description = "Description";
                    // The parent link comes from stored settings. ModeApp, Description and the
                    // empty ActivationCode are fixed values here.
                    child.Parent = Settings._codeIdParentKey;
                    child.ModeApp = 1;
                    child.SchoolYear = SchoolYearSelected.Id;
                    child.ActivationCode = String.Empty;
                    var result = await _IAddChildServices.AddChild(child);
                    if (result.StatusCode == HttpStatusCode.OK)
                    {
                        var resultProduct = result.MyObject as ChildActivationCodeViewModel;
                        // The returned id becomes the current child, which PAddChallangeViewModel
                        // sends as ChildId. The activation code is kept in StaticList.QrCodeChild
                        // for the pages that follow.
                        StaticList.PChildClickedId = resultProduct.IdChild;
                        StaticList.QrCodeChild = resultProduct.ActivationCode;
                        StaticList.NavigationFromHome = false;
                        
                        await NavigateToPageWithLoading(new PAddChildChooseDevicePage());
                    };
                }
            }
            catch (Exception ex)
            {
                ExceptionsMsgs.DisplayMsg(ex.Message, this.GetType().Name);
            }
            IsBusy = false;
        }
        /// <summary>
        /// Only the item carrying the accent background is treated as the previous choice and
        /// reset. At most one cursus stays highlighted as long as every choice comes through here.
        /// </summary>
        private void ChangeColorCursus()
        {
            var resetColor = CursusList.FirstOrDefault(x => x.Backgrouncolor == "#18B8FF");
            if (resetColor != null)
            {
                resetColor.Backgrouncolor = "#FFFFFF";
                resetColor.Textcolor = "#6C6C6C";
            }
            CursusSelected.Backgrouncolor = "#18B8FF";
            CursusSelected.Textcolor = "#FFFFFF";
        }
        /// <summary>
        /// Same reset as ChangeColorCursus, but the new highlight is skipped when the selection was
        /// cleared to null.
        /// </summary>
        private void ChangeColorSchoolYear()
        {
            var resetColor = SchoolYearsList.FirstOrDefault(x => x.Backgrouncolor == "#18B8FF");
            if (resetColor != null)
            {
                resetColor.Backgrouncolor = "#FFFFFF";
                resetColor.Textcolor = "#6C6C6C";
            }
            if (SchoolYearSelected != null)
            {
                SchoolYearSelected.Backgrouncolor = "#18B8FF";
                SchoolYearSelected.Textcolor = "#FFFFFF";
            }
        }
        private void AvatarClicked()
        {
            ImagePath = AvatarSelected.UriImage;
            VisiUpdatePhoto = true;
            IsValidImage = true;
        }
        /// <summary>
        /// Checks avatar, name, numeric age, cursus, school year and gender in that order, and
        /// stops at the first failure, so one submit flags at most one field. Example: age "nine"
        /// fails int.TryParse and sets IsValidAge false.
        /// </summary>
        private bool CheckInputs()
        {
            if (AvatarSelected == null)
            {
                IsValidImage = false;
                return false;
            }
            if (String.IsNullOrEmpty(FullNameChild))
            {
                IsValidFullName = false;
                return false;
            }
            if (!int.TryParse(AgeSelected, out _))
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
            if (String.IsNullOrEmpty(Gendre))
            {
                IsValidGendre = false;
                return false;
            }
            return true;
        }
        #endregion
    }
}
