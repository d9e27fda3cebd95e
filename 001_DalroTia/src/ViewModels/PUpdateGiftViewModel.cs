using DalroTia.Interfaces;
using DalroTia.Models;
using DalroTia.RestClients;
using DalroTia.Utils;
using Plugin.Media;
using Plugin.Media.Abstractions;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Plugin.Calendar.Models;

namespace DalroTia.ViewModels
{
    /// <summary>
    /// Edits or deletes the gift in StaticList.GiftToUpdate. The form is filled when the page
    /// sends "PUpdateGiftViewModel".
    /// </summary>
    public class PUpdateGiftViewModel : BaseViewModel
    {
        #region Fields
        private readonly IAddGiftServices addGiftServices;
        private Gift gift;
        /// <summary>
        /// This holds a taken or picked photo still to be uploaded. It is null when the image is an
        /// avatar or unchanged.
        /// </summary>
        private MediaFile file;
        private string nameGift;
        private ImageSource imagePath;
        private ObservableCollection<ImageGift> listImageChallenge;
        private ImageGift avatarSelected;
        private double sliderValue;
        private EventCollection events = new EventCollection();
        private DateTime selectedDate = DateTime.Today;
        #endregion

        #region Properties
        public string NameGift
        {
            get => nameGift;
            set
            {
                nameGift = value;
                OnPropertyChanged(nameof(NameGift));
            }
        }
        public ImageSource ImagePath
        {
            get => imagePath;
            set
            {
                imagePath = value;
                OnPropertyChanged(nameof(ImagePath));
            }
        }
        public ObservableCollection<ImageGift> ListImageChallenge
        {
            get => listImageChallenge;
            set
            {
                listImageChallenge = value;
                OnPropertyChanged(nameof(ListImageChallenge));
            }
        }
        public ImageGift AvatarSelected
        {
            get => avatarSelected;
            set
            {
                avatarSelected = value;
                // Choosing an avatar drops any pending photo, so the avatar's image is saved. No
                // change is raised for AvatarSelected itself.
                if (value != null)
                {
                    file = null;
                    ImagePath = value.UriImage;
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
        /// <summary>
        /// StaticList.ConfigMaxValue has to be set before this property is read.
        /// </summary>
        public int MaxGift => StaticList.ConfigMaxValue.MaxGift;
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
                // A day that is already marked is not added again. Re-picking the first marked day
                // while two are marked leaves only that one.
                if (!Events.ContainsKey(value))
                    Events.Add(value, NewDayEvent());
            }
        }
        /// <summary>
        /// The minimum is one day before now, which is looser than the challenge page's current
        /// moment.
        /// </summary>
        public DateTime DateMinimum => DateTime.Now.AddDays(-1);
        #endregion

        #region Commands
        public ICommand GiftImage => new Command(async () =>
            await ShowPopupAddPhoto("Photo du cadeau", new Command(() => GetPhotoAsync(true)), new Command(() => GetPhotoAsync(false))));
        /// <summary>
        /// SliderValue is a double here. These buttons keep it between 0 and MaxGift in steps of 1.
        /// </summary>
        public ICommand SubChValue => new Command(() => { if (SliderValue >= 1) SliderValue -= 1; });
        public ICommand AddChValue => new Command(() => { if (SliderValue + 1 <= MaxGift) SliderValue += 1; });
        public ICommand AddGift => new Command(UpdateGiftAsync);
        public ICommand DeleteGift => new Command(DeleteGiftAsync);
        public ICommand ReturnHome => new Command(async () => await Application.Current.MainPage.Navigation.PopAsync());
        public ICommand LeftMenuCommand => ReturnHome;
        #endregion

        public PUpdateGiftViewModel(IAddGiftServices addGiftServices)
        {
            this.addGiftServices = addGiftServices;
            HeaderTitle = "Modifier Cadeau";
            IsVisibleIconMenuLeft = true;
            IconMenuLeft = "returnArrow.png";
            ListImageChallenge = new ImageGift().ImageListGift();

            MessagingCenter.Subscribe<string>(this, "PUpdateGiftViewModel", (sender) => GetInfo());
        }

        private void GetInfo()
        {
            gift = StaticList.GiftToUpdate;
            if (gift == null)
                return;
            NameGift = gift.Name;
            ImagePath = gift.Photo;
            SliderValue = gift.Cost;
            // The gift's start date is always the first marked day, even when it is in the past.
            // The end date is marked only when it is later than the start.
            Events = new EventCollection { { gift.StartDate.Date, NewDayEvent() } };
            if (gift.EndDate.Date > gift.StartDate.Date)
                Events.Add(gift.EndDate.Date, NewDayEvent());
        }

        private static DayEventCollection<EventModel> NewDayEvent()
        {
            return new DayEventCollection<EventModel>
            {
                EventIndicatorColor = Color.Green,
                EventIndicatorSelectedColor = Color.Green,
            };
        }

        private async void GetPhotoAsync(bool camera)
        {
            try
            {
                await CrossMedia.Current.Initialize();
                // Both sources scale the image to at most 500 pixels wide and high, at compression
                // quality 60.
                var picked = camera
                    ? await CrossMedia.Current.TakePhotoAsync(new StoreCameraMediaOptions { PhotoSize = PhotoSize.MaxWidthHeight, MaxWidthHeight = 500, CompressionQuality = 60 })
                    : await CrossMedia.Current.PickPhotoAsync(new PickMediaOptions { PhotoSize = PhotoSize.MaxWidthHeight, MaxWidthHeight = 500, CompressionQuality = 60 });
                // The popup is closed before the null check, so a cancelled pick also closes it.
                await ClosePopUpAsync();
                if (picked == null)
                    return;
                file = picked;
                // The factory reopens the file's stream each time the image source is loaded.
                ImagePath = ImageSource.FromStream(() => picked.GetStream());
            }
            catch (Exception ex)
            {
                ExceptionsMsgs.DisplayMsg(ex.Message, GetType().Name);
            }
        }

        private async void UpdateGiftAsync()
        {
            if (IsBusy || gift == null)
                return;
            IsBusy = true;
            try
            {
                if (string.IsNullOrEmpty(NameGift))
                {
                    App.ShowCustomToast("Merci d’indiquer un titre explicatif", Color.White, Color.Red);
                }
                else if (SliderValue == 0)
                {
                    App.ShowCustomToast("Merci de choisir le montant", Color.White, Color.Red);
                }
                else
                {
                    // An avatar's FileImageSource path is kept. Otherwise the stored photo is
                    // used. A failed upload keeps this value, and the update still goes ahead.
                    string photo = (ImagePath as FileImageSource)?.File ?? gift.Photo;
                    if (file != null)
                    {
                        ResponseMessageObject upload = await addGiftServices.UploadPhoto(file.GetStream(), file.Path, "gifts");
                        if (upload.StatusCode == HttpStatusCode.OK)
                            photo = upload.MyObject as string;
                    }
                    // The start is the earliest marked day and the end is the latest, so one
                    // marked day makes them equal. Unlike the challenge page, the date kind is
                    // left as it is. Convert.ToInt32 rounds the cost, so 12.5 becomes 12.
                    var editGift = new EditGift
                    {
                        Id = gift.Id,
                        Name = NameGift,
                        Cost = Convert.ToInt32(SliderValue),
                        StartDate = Events.Keys.Min().Date,
                        EndDate = Events.Keys.Max().Date,
                        Photo = photo
                    };
                    ResponseMessageObject response = await addGiftServices.UpdateGift(editGift);
                    if (response.StatusCode == HttpStatusCode.OK)
                    {
                        // The sent-gifts page is notified before this page is popped.
                        MessagingCenter.Send("From PUpdateGift", "PGiftSentPage");
                        App.ShowCustomToast("La mise à jour a été effectuée", Color.White, Color.FromHex("#00FF00"));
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

        /// <summary>
        /// There is no IsBusy guard here. The delete runs only when the confirmation popup invokes
        /// commandDelete.
        /// </summary>
        private async void DeleteGiftAsync()
        {
            if (gift == null)
                return;
            var commandDelete = new Command(async () =>
            {
                try
                {
                    ResponseMessageObject response = await addGiftServices.DeleteGift(gift.Id);
                    if (response.StatusCode == HttpStatusCode.OK)
                    {
                        // Notify the sent-gifts page, close the confirmation popup, then leave the
                        // edit page, in that order.
                        MessagingCenter.Send("fromDeleteGift", "PGiftSentPage");
                        await ClosePopUpAsync();
                        await Application.Current.MainPage.Navigation.PopAsync();
                    }
                }
                catch (Exception ex)
                {
                    ExceptionsMsgs.DisplayMsg(ex.Message, GetType().Name);
                }
            });
            await ShowConfirmDeletePopup("Suppression Cadeau", gift.Name, commandDelete);
        }
    }
}
