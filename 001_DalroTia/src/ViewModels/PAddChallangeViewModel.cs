/*
 * Drives the screen where a parent creates a challenge for the child whose id is in
 * StaticList.PChildClickedId. The view binds a name, an image picked from ListImageChallenge, a
 * reward amount kept in SliderValue (set from preset buttons or plus/minus steps), a frequency,
 * and a calendar whose Events dictionary holds the start and end days. Preset and frequency
 * choices are shown by recolouring their DataViewsModel items, so only one of each stays
 * highlighted. The AddChallange command validates with CheckInputs, posts an AddChallengeModel
 * through IPChallengesServices, sends a MessagingCenter message, and shows a popup whose command
 * closes it and leaves the page.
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
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using Newtonsoft.Json;
using System.Net;
using Xamarin.Plugin.Calendar.Models;
using Rg.Plugins.Popup.Pages;
using Plugin.Media.Abstractions;
using Plugin.Media;
using System.IO;
using Xamarin.Essentials;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.CommunityToolkit.UI.Views;

namespace DalroTia.ViewModels
{
    public class PAddChallangeViewModel : BaseViewModel
    {
        #region Fields
        /// <summary>
        /// Holds the highlighted preset amount. It stays set after SliderValue moves away from it;
        /// in that case only its colours are reset.
        /// </summary>
        private DataViewsModel selectedValue; 
        private DataViewsModel selectedFrequencyValue;
        /// <summary>
        /// Service passed to the constructor; SendChallengeToServer uses it to post the new
        /// challenge.
        /// </summary>
        public readonly IPChallengesServices _IAddChallangeServices;
        MediaFile file;
        #endregion
        #region Properties
        /// <summary>
        /// A tap on a preset amount passes its DataViewsModel, which goes through the SelectedValue
        /// setter and its recolouring.
        /// </summary>
        public ICommand SelectValueCommand => new Command<DataViewsModel>(SelectValueAsync);
        /// <summary>
        /// Set from the image source's file name just before posting, and sent as the challenge
        /// Photo.
        /// </summary>
        string NamePhotoUpload;
        public string _NameChallange;
        private bool _VisiUpdatePhoto;
        private int sliderValue;
        public ImageChallange _AvatarSelected;
        private EventCollection events;
        public ObservableCollection<ImageChallange> _ListImageChallenge;
        #endregion
        #region Command
        private void SelectValueAsync(DataViewsModel value)
        {
            SelectedValue = value;
        }
        public ICommand LeftMenuCommand => new Command(ReturnAsync);
        /// <summary>
        /// Pops the current page with animation when the header's left icon is tapped.
        /// </summary>
        private async void ReturnAsync(object obj)
        {
            await Application.Current.MainPage.Navigation.PopAsync(true);

        }
        public DataViewsModel SelectedValue
        {
            get { return selectedValue; }
            // A null assignment is stored but skips recolouring, since ChangeColorValue reads the
            // new item's fields.
            set
            {
                selectedValue = value;
                if (selectedValue != null)
                {
                    ChangeColorValue();
                }
            }
        }
        public DataViewsModel SelectedFrequencyValue
        {
            get { return selectedFrequencyValue; }
            // Every assignment recolours. GetInfo makes the first assignment, picking the Id 0
            // frequency so one option is highlighted from the start.
            set
            {
                selectedFrequencyValue = value;
                UpdateFrequencyColor();
            }
        }
        /// <summary>
        /// The Id of the chosen item is sent as the challenge Frequency, so the server receives 0,
        /// 1 or 2.
        /// </summary>
        private ObservableCollection<DataViewsModel> listFrequencies = new ObservableCollection<DataViewsModel>(new List<DataViewsModel>
        {    
            new DataViewsModel(){Id=0,Value="Une fois"},                                             
            new DataViewsModel(){Id=1,Value="Journalier"},
            new DataViewsModel(){Id=2,Value="Hebdomadaire"},
        });

        /// <summary>
        /// Highlight is tracked only through colour. The item whose background is the accent blue
        /// is taken as the previous choice and reset to white with a pale border, then the new
        /// choice gets the accent. Exactly one item stays highlighted only while every selection
        /// goes through here.
        /// </summary>
        private void UpdateFrequencyColor()
        {
            var resetColor = ListFrequencies.FirstOrDefault(x => x.Backgroundcolor == "#18B8FF");
            if (resetColor != null)
            {
                resetColor.Bordercolor = "#D6F2FF";
                resetColor.Backgroundcolor = "#FFFFFF";
                resetColor.Textcolor = "#6C6C6C";
            }
            SelectedFrequencyValue.Bordercolor = "#18B8FF";
            SelectedFrequencyValue.Backgroundcolor = "#18B8FF";
            SelectedFrequencyValue.Textcolor = "#FFFFFF";
        }
        /// <summary>
        /// Preset amounts. Their Value strings are converted to int when picked, so each must stay
        /// a whole number.
        /// </summary>
        private ObservableCollection<DataViewsModel> listValues = new ObservableCollection<DataViewsModel>(new List<DataViewsModel>
        {
            new DataViewsModel(){Id=1,Value="10"},
            new DataViewsModel(){Id=2,Value="15"},
            new DataViewsModel(){Id=3,Value="20"},
        });
        public ObservableCollection<DataViewsModel> ListValues
        {
            get => listValues;
            set
            {
                listValues = value;
                OnPropertyChanged(nameof(ListValues));
            }
        }

        public ObservableCollection<DataViewsModel> ListFrequencies
        {
            get => listFrequencies;
            set
            {
                listFrequencies = value;
                OnPropertyChanged(nameof(ListFrequencies));
            }
        }

        /// <summary>
        /// Uses the same single-highlight recolouring as UpdateFrequencyColor, then copies the
        /// amount into SliderValue. Example: picking "15" sets SliderValue to 15; its setter calls
        /// ResetListColor(15), which sees a match and leaves the new highlight in place.
        /// </summary>
        private void ChangeColorValue()
        {
            var resetColor = ListValues.FirstOrDefault(x => x.Backgroundcolor == "#18B8FF");
            if (resetColor != null)
            {
                resetColor.Bordercolor = "#D6F2FF";
                resetColor.Backgroundcolor = "#FFFFFF";
                resetColor.Textcolor = "#6C6C6C";
            }
            SelectedValue.Bordercolor = "#18B8FF";
            SelectedValue.Backgroundcolor = "#18B8FF";
            SelectedValue.Textcolor = "#FFFFFF";
            SliderValue = Convert.ToInt32(SelectedValue.Value);
        }

        /// <summary>
        /// The plus and minus commands step SliderValue by one. The add command runs the whole
        /// validate-and-post flow.
        /// </summary>
        public ICommand AddChallange => new Command(SendChallengeToServer);
        public ICommand SubChValue => new Command(SubChValueasync);
        public ICommand AddChValue => new Command(AddChValueasync);
        #endregion
        #region Properties
        public string NameChallange
        {
            get { return _NameChallange; }
            set
            {
                _NameChallange = value;
                OnPropertyChanged(nameof(NameChallange));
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
        /// <summary>
        /// Every change, whether from a preset, a step or the view's slider, passes through
        /// ResetListColor, so a preset stays highlighted only while the amount equals it.
        /// </summary>
        public int SliderValue
        {
            get => sliderValue;
            set
            {
                sliderValue = value;
                OnPropertyChanged(nameof(SliderValue));
                ResetListColor(value);
            }
        }
        /// <summary>
        /// Picking an image shows it as the challenge image. CheckInputs treats a non-null value
        /// here as proof that a photo was chosen.
        /// </summary>
        public ImageChallange AvatarSelected
        {
            get { return _AvatarSelected; }
            set
            {
                _AvatarSelected = value;
                AvatarClicked();
            }
        }
        private void AvatarClicked()
        {
            ImagePath = AvatarSelected.UriImage;
            VisiUpdatePhoto = true;
        }
        /// <summary>
        /// Calendar markers keyed by day. SendChallengeToServer reads the first and last keys as
        /// the challenge's range, so the collection is kept to at most two days.
        /// </summary>
        public EventCollection Events
        {
            get => events;
            set
            {
                events = value;
                OnPropertyChanged(nameof(Events));
            }
        }
        /// <summary>
        /// Each calendar pick lands here and adds or swaps a marked day through UpdateListEvents.
        /// </summary>
        public DateTime SelectedDate
        {
            get { return selectedDate; }
            set
            {
                selectedDate = value;
                OnPropertyChanged(nameof(SelectedDate));
                UpdateListEvents();
            }
        }
        public ObservableCollection<ImageChallange> ListImageChallenge
        {
            get => _ListImageChallenge;
            set
            {
                _ListImageChallenge = value;
                OnPropertyChanged(nameof(ListImageChallenge));
            }
        }
        /// <summary>
        /// Upper bound checked by CheckInputs, read from StaticList.ConfigMaxValue.MaxChallenge
        /// when the object is created.
        /// </summary>
        public int MaxChallenge
        {
            get { return maxChallenge; }
            set {                 
                 maxChallenge = value;                
            }
        }
        /// <summary>
        /// Recomputed on every read, so it gives the current instant rather than a fixed value.
        /// </summary>
        public DateTime DateMinimum
        {
            get
            {
                return DateTime.Now;
            }
        }

        /// <summary>
        /// Field initializers run before the constructor body, so GetInfo sees today's date here
        /// and marks it as the first calendar day.
        /// </summary>
        private DateTime selectedDate = DateTime.Today;
        private int maxChallenge = StaticList.ConfigMaxValue.MaxChallenge;
        #endregion
        #region Constructor
        public PAddChallangeViewModel(IPChallengesServices addChallangeServices)
        {
            _IAddChallangeServices = addChallangeServices;
            HeaderTitle = "Ajouter Challenge";
            IsVisibleIconMenuLeft = true;
            IconMenuLeft = "returnArrow.png";
            // GetInfo runs on a thread-pool task, so the constructor returns before the initial
            // state is loaded.
            Task.Run(() => { GetInfo(); });
        }
        /// <summary>
        /// Puts the upload placeholder in the image, marks SelectedDate as the first calendar day,
        /// loads the image choices and selects the first frequency.
        /// </summary>
        public async void GetInfo()
        {
            // The string converts implicitly to a file image source, which is shown until an image
            // is picked.
            ImagePath = "UploadPh.png";
            Events = new EventCollection
            {
                {
                    SelectedDate , new DayEventCollection<EventModel>
                    {
                        EventIndicatorColor = Color.Green,
                        EventIndicatorSelectedColor = Color.Green,
                    }
                }

            };            
            ListImageChallenge = new ImageChallange().ImageListChallange();

            SelectedFrequencyValue = ListFrequencies.Where(x => x.Id == 0).FirstOrDefault();
        }
        /// <summary>
        /// Keeps Events at one or two days. Starting from today's mark, the first new pick adds a
        /// second day. Once two are held, the key returned by Keys.Last() is dropped and the new
        /// day added, so each further pick replaces one end of the range.
        /// </summary>
        private async void UpdateListEvents()
        {
            // A date already held stays as it is: adding it again would throw on the duplicate key.
            if (Events.ContainsKey(SelectedDate))
                return;
            if (Events.Count == 2)
            {
                Events.Remove(Events.Keys.Last());
                Events.Add(SelectedDate, new DayEventCollection<EventModel>
                {
                    EventIndicatorColor = Color.Green,
                    EventIndicatorSelectedColor = Color.Green,
                });
            }
            else
            {
                Events.Add(SelectedDate, new DayEventCollection<EventModel>
                {
                    EventIndicatorColor = Color.Green,
                    EventIndicatorSelectedColor = Color.Green,
                });
            }
        }
        #endregion

        #region AddChallenge 
        /// <summary>
        /// Run by the success popup's command: closes the popup, then leaves the page. Failures are
        /// reported through ExceptionsMsgs instead of being thrown.
        /// </summary>
        private async void AddChallengeAsync()
        {
            try
            {
                ClosePopUp();
                await Application.Current.MainPage.Navigation.PopAsync();
                
            }
            catch (Exception ex)
            {
                ExceptionsMsgs.DisplayMsg(ex.Message, this.GetType().Name);
            }
        }
        /// <summary>
        /// The IsBusy guard makes repeated taps during the await post only once. Nothing is sent
        /// unless CheckInputs passes, and a non-OK status leaves the page open with no message.
        /// </summary>
        private async void SendChallengeToServer()
        {
            if (IsBusy) return;
            IsBusy = true;
            try
            {
                if (CheckInputs())
                {
                    // After CheckInputs passes, the image comes from the chosen ImageChallange,
                    // and its file name is sent as the photo.
                    NamePhotoUpload = (ImagePath as FileImageSource).File;
                    var Start = Events.Keys.First().Date;
                    var End = Events.Keys.Last().Date;
                    // Swaps the two ends when the first key is the later day, so Start is never
                    // after End.
                    if (Start > End)
                    {
                        Start = Events.Keys.Last().Date;
                        End = Events.Keys.First().Date;
                    }
                    // SpecifyKind only relabels the dates as UTC without shifting the clock time,
                    // so the calendar day chosen is the day sent.
                    var aModel = new AddChallengeModel
                    {
                        Name = NameChallange,
                        Photo = NamePhotoUpload,
                        Value = SliderValue,
                        StartDate = DateTime.SpecifyKind(Start, DateTimeKind.Utc),
                        EndDate = DateTime.SpecifyKind(End, DateTimeKind.Utc),
                        ChildId = StaticList.PChildClickedId,
                        IsActivated = true,
                        Frequency = SelectedFrequencyValue.Id,
                    };
                    var result = await _IAddChallangeServices.AddChallange(aModel);
                    if (result.StatusCode == HttpStatusCode.OK)
                    {
                        // Sends the "PChallengeToDoPage" message with a string sender to any
                        // MessagingCenter subscribers for that name.
                        MessagingCenter.Send<string>("From PAddChallenge", "PChallengeToDoPage");
                        await ShowPopup("Nouveau challenge lancé", "Grâce aux challenges booster le développement personnel de votre enfant 💡",
                        new Command(AddChallengeAsync));
                    }
                }
            }
            catch (Exception)
            {
                App.ShowCustomToast("Un problème est survenu, merci de réessayer", Color.White, Color.Red);
            }
            // Reached on success, on validation failure and after an exception, so the
            // IsBusy guard never stays stuck.
            IsBusy = false;
        }
        /// <summary>
        /// Stops at zero: the step runs only from 1 upward, so 1 becomes 0 and 0 stays 0.
        /// </summary>
        private void SubChValueasync()
        {
            if (SliderValue >= 1)
            {
                SliderValue -= 1;
            }
        }
        /// <summary>
        /// Capped at the configured maximum. With a cap of 20, 19 steps to 20 and 20 stays 20.
        /// </summary>
        private void AddChValueasync()
        {
            if (SliderValue + 1 <= StaticList.ConfigMaxValue.MaxChallenge)
            {
                SliderValue += 1;
            }
        }
        /// <summary>
        /// Called from the SliderValue setter. It unhighlights the chosen preset once the amount
        /// differs from it, while SelectedValue itself stays set. Example: preset "10" plus one
        /// step gives 11, so "10" turns white.
        /// </summary>
        private void ResetListColor(int value)
        {
            if (SelectedValue == null)
                return;
            if (value != Convert.ToInt32(SelectedValue.Value))
            {
                SelectedValue.Bordercolor = "#D6F2FF";
                SelectedValue.Backgroundcolor = "#FFFFFF";
                SelectedValue.Textcolor = "#6C6C6C";
            }
        }
        /// <summary>
        /// Checks the name, image, non-zero amount, amount within MaxChallenge and two calendar
        /// days, in that order. The first failure shows its toast and stops, so one attempt shows
        /// at most one message.
        /// </summary>
        private bool CheckInputs()
        {
            if (String.IsNullOrEmpty(NameChallange))
            {
                App.ShowCustomToast("Merci d’indiquer un titre explicatif", Color.White, Color.Red);
                return false;
            }
            if (AvatarSelected == null)
            {
                App.ShowCustomToast("Merci de choisir une photo pour une plus grande motivation", Color.White, Color.Red);
                return false;
            }
            if (SliderValue == 0)
            {
                App.ShowCustomToast("Merci de choisir le montant ", Color.White, Color.Red);
                return false;
            }
            if (SliderValue > this.MaxChallenge)
            {
                App.ShowCustomToast("La récompense pour le challenge ne peut pas dépasser " + this.MaxChallenge.ToString() + " crédits", Color.White, Color.Red);
                return false;
            }
            // A single key means only the start day is marked, so the end day must be picked as
            // well.
            if (Events.Keys.Count < 2)
            {
                App.ShowCustomToast("Merci d’indiquer l’échéance", Color.White, Color.Red);
                return false;
            }

            return true;
        }
        #endregion
    }

}
