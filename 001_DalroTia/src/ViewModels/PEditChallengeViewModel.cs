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
    /// Edits or deletes the challenge in StaticList.ChallengeClickedUpdate. The form is filled
    /// when the page sends "PEditChallengeViewModel".
    /// </summary>
    public class PEditChallengeViewModel : BaseViewModel
    {
        #region Fields
        private readonly IPChallengesServices challengesServices;
        private Challenge challenge;
        /// <summary>
        /// This holds a taken or picked photo that still has to be uploaded. It is null when the
        /// image is an avatar or unchanged.
        /// </summary>
        private MediaFile file;
        private string nameChallange;
        private ImageSource imagePath;
        private ObservableCollection<ImageChallange> listImageChallenge;
        private ImageChallange avatarSelected;
        private int sliderValue;
        private EventCollection events = new EventCollection();
        private DateTime selectedDate = DateTime.Today;
        #endregion

        #region Properties
        public string NameChallange
        {
            get => nameChallange;
            set
            {
                nameChallange = value;
                OnPropertyChanged(nameof(NameChallange));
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
        public ObservableCollection<ImageChallange> ListImageChallenge
        {
            get => listImageChallenge;
            set
            {
                listImageChallenge = value;
                OnPropertyChanged(nameof(ListImageChallenge));
            }
        }
        public ImageChallange AvatarSelected
        {
            get => avatarSelected;
            set
            {
                avatarSelected = value;
                // Choosing an avatar drops any pending photo, so the avatar's image is what gets
                // saved. No change is raised for AvatarSelected itself.
                if (value != null)
                {
                    file = null;
                    ImagePath = value.UriImage;
                }
            }
        }
        public int SliderValue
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
        public int MaxChallenge => StaticList.ConfigMaxValue.MaxChallenge;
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
                // A day that is already marked is not added again. With today and the 20th marked,
                // picking today removes the 20th and leaves one marked day.
                if (!Events.ContainsKey(value))
                    Events.Add(value, NewDayEvent());
            }
        }
        /// <summary>
        /// The minimum is the current moment, while the gift page allows the previous day.
        /// </summary>
        public DateTime DateMinimum => DateTime.Now;
        #endregion

        #region Commands
        public ICommand ChallengeImage => new Command(async () =>
            await ShowPopupAddPhoto("Photo du challenge", new Command(() => GetPhotoAsync(true)), new Command(() => GetPhotoAsync(false))));
        /// <summary>
        /// The value never drops below 0 through these buttons, and AddChValue never raises it
        /// above MaxChallenge.
        /// </summary>
        public ICommand SubChValue => new Command(() => { if (SliderValue >= 1) SliderValue -= 1; });
        public ICommand AddChValue => new Command(() => { if (SliderValue + 1 <= MaxChallenge) SliderValue += 1; });
        public ICommand EditChallenge => new Command(EditChallengeAsync);
        public ICommand DeleteChallenge => new Command(DeleteChallengeAsync);
        public ICommand ReturnHome => new Command(async () => await Application.Current.MainPage.Navigation.PopAsync());
        public ICommand LeftMenuCommand => ReturnHome;
        #endregion

        public PEditChallengeViewModel(IPChallengesServices challengesServices)
        {
            this.challengesServices = challengesServices;
            HeaderTitle = "Modifier Challenge";
            IsVisibleIconMenuLeft = true;
            IconMenuLeft = "returnArrow.png";
            ListImageChallenge = new ImageChallange().ImageListChallange();

            MessagingCenter.Subscribe<string>(this, "PEditChallengeViewModel", (sender) => GetInfo());
        }

        private void GetInfo()
        {
            challenge = StaticList.ChallengeClickedUpdate;
            if (challenge == null)
                return;
            NameChallange = challenge.Name;
            ImagePath = challenge.Photo;
            SliderValue = challenge.Value;
            // Today is always the first marked day. The stored end date is marked only when it is
            // later than today, so a past end date leaves only today.
            Events = new EventCollection { { DateTime.Today, NewDayEvent() } };
            if (challenge.EndDate.Date > DateTime.Today)
                Events.Add(challenge.EndDate.Date, NewDayEvent());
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

        private async void EditChallengeAsync()
        {
            if (IsBusy || challenge == null)
                return;
            IsBusy = true;
            try
            {
                if (string.IsNullOrEmpty(NameChallange))
                {
                    App.ShowCustomToast("Merci d’indiquer un titre explicatif", Color.White, Color.Red);
                }
                else if (SliderValue == 0)
                {
                    App.ShowCustomToast("Merci de choisir le montant ", Color.White, Color.Red);
                }
                else
                {
                    // An avatar's FileImageSource path is kept. Otherwise the stored photo is
                    // used. A failed upload keeps this value, and the save still goes ahead.
                    string photo = (ImagePath as FileImageSource)?.File ?? challenge.Photo;
                    if (file != null)
                    {
                        ResponseMessageObject upload = await challengesServices.UploadPhoto(file.GetStream(), file.Path, "challenges");
                        if (upload.StatusCode == HttpStatusCode.OK)
                            photo = upload.MyObject as string;
                    }
                    challenge.Name = NameChallange;
                    challenge.Photo = photo;
                    challenge.Value = SliderValue;
                    // The end date is the latest marked day at midnight, tagged as UTC. With only
                    // today marked, the challenge ends today.
                    challenge.EndDate = DateTime.SpecifyKind(Events.Keys.Max().Date, DateTimeKind.Utc);

                    ResponseMessageObject response = await challengesServices.UpdateChallenege(challenge);
                    if (response.StatusCode == HttpStatusCode.OK)
                    {
                        // The list page is notified before this page is popped.
                        MessagingCenter.Send("From PEditChallenge", "PChallengeToDoPage");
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
        private async void DeleteChallengeAsync()
        {
            if (challenge == null)
                return;
            var commandDelete = new Command(async () =>
            {
                try
                {
                    ResponseMessageObject response = await challengesServices.RemoveChallange(challenge.Id);
                    if (response.StatusCode == HttpStatusCode.OK)
                    {
                        // Notify the list page, close the confirmation popup, then leave the edit
                        // page, in that order.
                        MessagingCenter.Send("fromDeleteChallenge", "PChallengeToDoPage");
                        await ClosePopUpAsync();
                        await Application.Current.MainPage.Navigation.PopAsync();
                    }
                }
                catch (Exception ex)
                {
                    ExceptionsMsgs.DisplayMsg(ex.Message, GetType().Name);
                }
            });
            await ShowConfirmDeletePopup("Suppression Challenge", challenge.Name, commandDelete);
        }
    }
}
