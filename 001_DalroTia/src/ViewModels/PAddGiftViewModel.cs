/*
 * Backs the page where a parent proposes a gift for the clicked child: a name, a picture picked
 * from a fixed list, a cost and a date range. The cost lives in SliderValue. Picking one of the
 * preset amounts highlights that entry and copies its number there, while the step buttons change
 * the cost by one and drop the highlight. The range is kept as the keys of the calendar's Events
 * collection, which UpdateListEvents holds to two days. SendGiftToServer validates the inputs,
 * orders the two dates and posts a Gift through the injected service. On OK it broadcasts a
 * message and shows a popup whose button leaves the page.
 */
using DalroTia.Models;
using DalroTia.Utils;
using Plugin.Media.Abstractions;
using DalroTia.Interfaces;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using System.Net.Http;
using DalroTia.Views;
using System.Net;
using System.IO;
using Xamarin.Plugin.Calendar.Models;

namespace DalroTia.ViewModels
{
    public class PAddGiftViewModel : BaseViewModel
    {

        #region Services

        public readonly IAddGiftServices _IAddGiftServices;

        #endregion
        #region FieldsVariables      
        #region Field
        private MediaFile file;
        /// <summary>
        /// Filled in SendGiftToServer from the file name behind ImagePath and sent as the gift's
        /// Photo.
        /// </summary>
        string NamePhotoUpload;  
        private DataViewsModel selectedValue;
        /// <summary>
        /// Preset amounts offered as tappable choices. ChangeColorValue parses each Value with
        /// Convert.ToInt32, so each must be an integer string.
        /// </summary>
        private ObservableCollection<DataViewsModel> listValues = new ObservableCollection<DataViewsModel>(new List<DataViewsModel>
        {
            new DataViewsModel
            {
                Value = "50",
            },
            new DataViewsModel
            {
                 Value = "100",
            },
            new DataViewsModel
            {
                Value = "150",
            },
            new DataViewsModel
            {
                Value = "200",
            },
            new DataViewsModel
            {
                Value = "250",
            },
        });
        public string _NameGift;
        public ImageSource _ImagePath { get; set; }
        bool _VisiUpdatePhoto;
        /// <summary>
        /// Bound separately from sliderValue. GetInfo sets it to 100, but the gift's cost is read
        /// from SliderValue.
        /// </summary>
        public double _ValueSlider;

        private double sliderValue;
        public ICommand LeftMenuCommand => new Command(ReturnAsync);
        /// <summary>
        /// Pops the current page off the main navigation stack.
        /// </summary>
        async void ReturnAsync(object obj)
        {
            await Application.Current.MainPage.Navigation.PopAsync();
        } 
        public ICommand AddGift => new Command(SendGiftToServer);
        public ICommand AddGiftPage => new Command(AddGiftPageasync);



        /// <summary>
        /// Starts as today, and GetInfo adds this date to Events, so today is the first end of the
        /// range.
        /// </summary>
        DateTime selectedDate = DateTime.Today;

        /// <summary>
        /// Null until GetInfo creates the collection.
        /// </summary>
        EventCollection events = null;
        public ObservableCollection<ImageGift> _ListImageChallenge;
        public ImageGift _AvatarSelected;
        #endregion
    
        public ICommand SubChValue => new Command(SubChValueasync);
        public ICommand AddChValue => new Command(AddChValueasync);

        public DataViewsModel SelectedValue
        {
            get { return selectedValue; }
            // Raises no change notification; the visible effect comes from the colors and
            // SliderValue that ChangeColorValue sets.
            set
            {
                selectedValue = value;
                ChangeColorValue();
            }
        }

        public ObservableCollection<DataViewsModel> ListValues
        {
            get { return listValues; }
            set
            {
                listValues = value;
                OnPropertyChanged("ListValues");
            }
        }
        #region Methods

        private void ChangeColorValue()
        {
            // The highlighted entry is found by the background value assigned below and put back
            // to the plain colors before the new pick is highlighted. Only the first match is
            // reset. Picking the same entry again resets it and then highlights it again.
            var element = ListValues.FirstOrDefault(x => x.Backgroundcolor == "#18B8FF");

            if (element != null)
            {
                element.Bordercolor = "#D6F2FF";
                element.Backgroundcolor = "#FFFFFF";
                element.Textcolor = "#6C6C6C";
            }

            SelectedValue.Bordercolor = "#18B8FF";
            SelectedValue.Backgroundcolor = "#18B8FF";
            SelectedValue.Textcolor = "#FFFFFF";
            // For example, the preset "150" sets SliderValue to 150.
            SliderValue = Convert.ToInt32(SelectedValue.Value);
        }


        #endregion
        #endregion
        #region Properties

        #region Commands
      
        #endregion
            #region Modele

            public string NameGift
            {
                get => _NameGift;
                set
                {
                    _NameGift = value;
                    OnPropertyChanged("NameGift");
                }
            }
            public ImageSource ImagePath
            {
                get => _ImagePath;
                set
                {
                    _ImagePath = value;
                    OnPropertyChanged("ImagePath");
                }
            }
            public bool VisiUpdatePhoto
            {
                get => _VisiUpdatePhoto;
                set
                {
                    _VisiUpdatePhoto = value;
                    OnPropertyChanged("VisiUpdatePhoto");
                }
            }
            public double ValueSlider
            {
                get => _ValueSlider;
                set
                {
                    _ValueSlider = value;
                    OnPropertyChanged("ValueSlider");
                }
            }
            public double SliderValue
            {
                get => sliderValue;
                set
                {
                    sliderValue = value;
                    OnPropertyChanged("SliderValue");
                }
            }

            public EventCollection Events
            {
                get => events;
                set
                {
                    events = value;
                    OnPropertyChanged("Events");
                }
            }

            public DateTime SelectedDate
            {
                get => selectedDate;
                set
                {
                    selectedDate = value;
                    OnPropertyChanged("SelectedDate");

                    // Each calendar pick goes through UpdateListEvents, which keeps the two range
                    // ends in Events.
                    UpdateListEvents();
                }
            }

            public ObservableCollection<ImageGift> ListImageChallenge
            {
                get { return _ListImageChallenge; }
                set
                {
                    _ListImageChallenge = value;
                    OnPropertyChanged("ListImageChallenge");
                }
            }
            public ImageGift AvatarSelected
            {
                get { return _AvatarSelected; }
                set
                {
                    _AvatarSelected = value;
                    // Shows the chosen picture; CheckInputs refuses to send until an avatar has
                    // been set here.
                    AvatarClicked();
                }
            }
            public int MaxGift
            {
                get => maxGift;
                set => maxGift = value;
            }

            /// <summary>
            /// Read once at construction; AddChValueasync takes its bound from StaticList instead.
            /// </summary>
            int maxGift = StaticList.ConfigMaxValue.MaxGift;

        public DateTime DateMinimum
            {
            // Recomputed on each read as one day before the current moment.
            get => DateTime.Now.AddDays(-1);
            }
            #endregion
        #endregion
        public PAddGiftViewModel(IAddGiftServices addGiftServices)
        {
            _IAddGiftServices = addGiftServices;
            HeaderTitle = "Ajouter Cadeau";
            IsVisibleIconMenuLeft = true;
            IconMenuLeft = "returnArrow.png";

            // Started on the thread pool and not awaited, so the page can appear before Events and
            // the image list exist.
            Task.Run(() => { GetInfo(); });
        }
        public async void GetInfo()
        {
            // The string reaches ImagePath through ImageSource's implicit conversion from string.
            ImagePath = "UploadPh.png";
            ValueSlider = 100;

            Events = new EventCollection();
            // Today becomes the first key, so one more pick on the calendar completes the two-day
            // range that CheckInputs requires.
            Events.Add(SelectedDate, new DayEventCollection<EventModel>
            {
                EventIndicatorColor = Color.Green,
                EventIndicatorSelectedColor = Color.Green,
            });

            ListImageChallenge = new ImageGift().ImageListGift();
        }

        private void AvatarClicked()
        {     
            ImagePath = AvatarSelected.UriImage;
            VisiUpdatePhoto = true;
        }

        /// <summary>
        /// Events holds at most two days, the range ends. With two held, the second is replaced by
        /// the new pick: today plus the 10th, then picking the 12th, gives today plus the 12th.
        /// A date already held is left as it is, since adding it again would throw on the
        /// duplicate key.
        /// </summary>
        private async void UpdateListEvents()
        {
            try
            {
                if (Events.ContainsKey(SelectedDate))
                    return;
                if (Events.Count == 2)
                {
                    Events.Remove(Events.Last().Key);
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
            catch (Exception ex)
            {
                // Errors from the collection are shown with the class name and are not rethrown to
                // the property setter.
                ExceptionsMsgs.DisplayMsg(ex.Message, GetType().Name);
            }
        }

        private async void SendGiftToServer()
        {
            if (IsBusy)
                return;

            IsBusy = true;
            try
            {
                if(CheckInputs())
                {
   
                    // ImagePath was last set from AvatarSelected.UriImage. If it is not a
                    // FileImageSource, the cast throws and the catch below shows the retry toast.
                    NamePhotoUpload = ((FileImageSource)ImagePath).File;
                    var firstDate = Events.Keys.First().Date;
                    var lastDate = Events.Keys.Last().Date;
                    // The two keys can come in either order, so they are swapped to make the start
                    // the earlier date. Keys for the 12th and then the 10th give a start of the
                    // 10th and an end of the 12th.
                    if (firstDate > lastDate)
                    {
                        firstDate = Events.Keys.Last().Date;
                        lastDate = Events.Keys.First().Date;

                    }

                    var gift1 = new Gift
                    {
                        Name = NameGift,
                        Cost = Convert.ToInt32(SliderValue),
                        StartDate = firstDate,
                        EndDate = lastDate,
                        ChildId = StaticList.PChildClickedId,
                        Photo = NamePhotoUpload
                    };

                    // Cost is rounded by Convert.ToInt32 as on the credit page, with halves going
                    // to the even neighbour.
                    var value = await _IAddGiftServices.AddGift(gift1);

                    if (value.StatusCode == HttpStatusCode.OK)
                    {
                        // Broadcasts under "PGiftSentPage" so that any subscriber to that name can
                        // react to the new gift.
                        MessagingCenter.Send("From PAddGift", "PGiftSentPage");

                        // The popup's button runs AddGiftasync, which closes the popup and leaves
                        // this page. On a non-OK status nothing is shown and the form stays
                        // filled.
                        await ShowPopup("Proposition de cadeau envoyée",
                                          "Encouragez votre enfant à obtenir son cadeau 🎁"
                                          , new Command(AddGiftasync));
                    }
                }
               
            }
            catch (Exception ex)
            {
                // Any failure, from the cast, the date lookup or the service call, ends in this
                // one generic toast.
                App.ShowCustomToast("Un problème est survenu, merci de réessayer", Color.White, Color.Red);
            }
            // Also reached after an exception, because the catch does not rethrow it.
            IsBusy = false;
        }
        private async void AddGiftasync()
        {
            try
            {
                // The popup is closed before the page is popped, so the page leaves only after the
                // popup's close has been started.
                ClosePopUp();
                await Application.Current.MainPage.Navigation.PopAsync();
            }
            catch (Exception ex)
            {
                ExceptionsMsgs.DisplayMsg(ex.Message, GetType().Name);
            }
        }

        public async void AddGiftPageasync()
        {
            // Opens a fresh PAddGiftPage through the base class's loading navigation.
            await NavigateToPageWithLoading(new PAddGiftPage());
        }

        private void SubChValueasync()
        {
            // The step down stops at 0. The preset stays assigned to SelectedValue; only its
            // colors return to the plain ones, since the amount no longer matches it.
            if (SliderValue >= 1)
                SliderValue -= 1;

            if (SelectedValue != null)
            {
                SelectedValue.Bordercolor = "#D6F2FF";
                SelectedValue.Backgroundcolor = "#FFFFFF";
                SelectedValue.Textcolor = "#6C6C6C";
            }

        }

        private void AddChValueasync()
        {
            // The bound is read from StaticList.ConfigMaxValue.MaxGift on each tap, not from the
            // MaxGift property.
            if (SliderValue + 1 <= StaticList.ConfigMaxValue.MaxGift)
                SliderValue += 1;

            if (SelectedValue != null)
            {
                SelectedValue.Bordercolor = "#D6F2FF";
                SelectedValue.Backgroundcolor = "#FFFFFF";
                SelectedValue.Textcolor = "#6C6C6C";
            }

        }

        private bool CheckInputs()
        {
            // Checks run in this order, and the first failure shows its toast and returns, so one
            // tap shows one message at most.
            if (string.IsNullOrEmpty(NameGift))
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
                App.ShowCustomToast("Merci de choisir le montant", Color.White, Color.Red);
                return false;
            }

            // Fewer than two keys means only one end of the range has been picked.
            if (Events.Count < 2)
            {
                App.ShowCustomToast("Merci d’indiquer l’échéance", Color.White, Color.Red);
                return false;
            }

            return true;

        }
    }

}
