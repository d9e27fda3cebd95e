using DalroTia.Models;
using DalroTia.RestClients;
using DalroTia.Utils;
using Plugin.Media;
using Plugin.Media.Abstractions;
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Plugin.Calendar.Models;

namespace DalroTia.ViewModels
{
    /// <summary>
    /// The form parts the gift and challenge editors share: the stored item, a preset picture or a
    /// camera/gallery photo, and a calendar range of two marked days.
    /// </summary>
    public abstract class PEditFormViewModel<TImage, TItem> : BaseViewModel where TImage : class where TItem : class
    {
        #region Fields
        private readonly Func<TImage, string> uriOf;
        private readonly Func<int> max;
        private readonly string listMessage;
        private double sliderValue;
        private MediaFile file;
        private ImageSource imagePath;
        private ObservableCollection<TImage> listImageChallenge;
        private TImage avatarSelected;
        private EventCollection events = new EventCollection();
        private DateTime selectedDate = DateTime.Today;
        #endregion

        #region Properties
        protected TItem Item { get; private set; }
        public ImageSource ImagePath
        {
            get => imagePath;
            set
            {
                imagePath = value;
                OnPropertyChanged(nameof(ImagePath));
            }
        }
        public ObservableCollection<TImage> ListImageChallenge
        {
            get => listImageChallenge;
            set
            {
                listImageChallenge = value;
                OnPropertyChanged(nameof(ListImageChallenge));
            }
        }
        public TImage AvatarSelected
        {
            get => avatarSelected;
            set
            {
                avatarSelected = value;
                if (value != null)
                {
                    file = null;
                    ImagePath = uriOf(value);
                }
            }
        }
        public double SliderValue
        {
            get => sliderValue;
            set
            {
                sliderValue = value;
                OnPropertyChanged(nameof(SliderValue));
            }
        }
        public EventCollection Events
        {
            get => events;
            set
            {
                events = value;
                OnPropertyChanged(nameof(Events));
            }
        }
        public DateTime SelectedDate
        {
            get => selectedDate;
            set
            {
                selectedDate = value;
                OnPropertyChanged(nameof(SelectedDate));
                // The first marked day stays; a new pick replaces the second one.
                if (Events.Count == 2)
                    Events.Remove(Events.Keys.Last());
                if (!Events.ContainsKey(value))
                    Events.Add(value, NewDayEvent());
            }
        }
        #endregion

        public ICommand SubChValue => new Command(() => { if (SliderValue >= 1) SliderValue -= 1; });
        public ICommand AddChValue => new Command(() => { if (SliderValue + 1 <= max()) SliderValue += 1; });
        public ICommand ReturnHome => new Command(async () => await Application.Current.MainPage.Navigation.PopAsync());
        public ICommand LeftMenuCommand => ReturnHome;

        /// <summary>listMessage reloads the list behind after a save or a delete.</summary>
        protected PEditFormViewModel(string title, ObservableCollection<TImage> images, Func<TImage, string> uriOf, Func<int> max, Func<TItem> stored, string listMessage)
        {
            this.uriOf = uriOf;
            this.max = max;
            this.listMessage = listMessage;
            HeaderTitle = title;
            IsVisibleIconMenuLeft = true;
            IconMenuLeft = "returnArrow.png";
            ListImageChallenge = images;
            // The page sends the view model's class name once its bindings exist.
            MessagingCenter.Subscribe<string>(this, GetType().Name, sender =>
            {
                Item = stored();
                if (Item != null)
                    Fill(Item);
            });
        }

        protected abstract void Fill(TItem item);

        /// <summary>Marks the stored range: its first day, and its last when it differs.</summary>
        protected void SetRange(DateTime first, DateTime last)
        {
            Events = new EventCollection { { first.Date, NewDayEvent() } };
            if (last.Date > first.Date)
                Events.Add(last.Date, NewDayEvent());
        }

        private static DayEventCollection<EventModel> NewDayEvent()
        {
            return new DayEventCollection<EventModel>
            {
                EventIndicatorColor = Color.Green,
                EventIndicatorSelectedColor = Color.Green,
            };
        }

        /// <summary>The add-photo popup: its first button takes a photo, its second picks one.</summary>
        protected ICommand PhotoCommand(string title) => new Command(async () =>
            await ShowPopupAddPhoto(title, new Command(() => GetPhotoAsync(true)), new Command(() => GetPhotoAsync(false))));

        private async void GetPhotoAsync(bool camera)
        {
            try
            {
                await CrossMedia.Current.Initialize();
                var picked = camera
                    ? await CrossMedia.Current.TakePhotoAsync(new StoreCameraMediaOptions { PhotoSize = PhotoSize.MaxWidthHeight, MaxWidthHeight = 500, CompressionQuality = 60 })
                    : await CrossMedia.Current.PickPhotoAsync(new PickMediaOptions { PhotoSize = PhotoSize.MaxWidthHeight, MaxWidthHeight = 500, CompressionQuality = 60 });
                await ClosePopUpAsync();
                if (picked == null)
                    return;
                file = picked;
                ImagePath = ImageSource.FromStream(() => picked.GetStream());
            }
            catch (Exception ex)
            {
                ExceptionsMsgs.DisplayMsg(ex.Message, GetType().Name);
            }
        }

        /// <summary>
        /// Checks the title and the amount, then sends the change. On OK the list behind reloads,
        /// a toast confirms and the page closes.
        /// </summary>
        protected async void SaveAsync(string name, string noAmountMessage, Func<Task<ResponseMessageObject>> send)
        {
            if (Item == null || IsBusy)
                return;
            IsBusy = true;
            try
            {
                if (string.IsNullOrEmpty(name))
                {
                    App.ShowCustomToast("Merci d’indiquer un titre explicatif", Color.White, Color.Red);
                }
                else if (SliderValue == 0)
                {
                    App.ShowCustomToast(noAmountMessage, Color.White, Color.Red);
                }
                else if ((await send()).StatusCode == HttpStatusCode.OK)
                {
                    MessagingCenter.Send("From " + GetType().Name, listMessage);
                    App.ShowCustomToast("La mise à jour a été effectuée", Color.White, Color.FromHex("#00FF00"));
                    await Application.Current.MainPage.Navigation.PopAsync();
                }
            }
            catch (Exception ex)
            {
                ExceptionsMsgs.DisplayMsg(ex.Message, GetType().Name);
            }
            IsBusy = false;
        }

        /// <summary>
        /// Asks for confirmation with the item's name; on OK the list behind reloads and the popup
        /// and the page close.
        /// </summary>
        protected async void DeleteAsync(string title, string name, Func<Task<ResponseMessageObject>> remove)
        {
            if (Item == null)
                return;
            await ShowConfirmDeletePopup(title, name, new Command(async () =>
            {
                try
                {
                    if ((await remove()).StatusCode == HttpStatusCode.OK)
                    {
                        MessagingCenter.Send("From " + GetType().Name, listMessage);
                        await ClosePopUpAsync();
                        await Application.Current.MainPage.Navigation.PopAsync();
                    }
                }
                catch (Exception ex)
                {
                    ExceptionsMsgs.DisplayMsg(ex.Message, GetType().Name);
                }
            }));
        }

        /// <summary>
        /// The photo to store: a taken or picked photo is uploaded first; otherwise the chosen
        /// picture's name, or the stored photo when nothing was chosen.
        /// </summary>
        protected async Task<string> PhotoToSend(Func<Stream, string, string, Task<ResponseMessageObject>> upload, string folder, string stored)
        {
            if (file != null)
            {
                ResponseMessageObject uploaded = await upload(file.GetStream(), file.Path, folder);
                if (uploaded.StatusCode == HttpStatusCode.OK)
                    return uploaded.MyObject as string;
            }
            return (ImagePath as FileImageSource)?.File ?? stored;
        }
    }
}
