/*
 * Lets the user attach a photo to the current challenge, from the camera or the gallery, and then
 * submit it. TakePhoto and PickPhoto fill the shared file field and update IsValidPhoto and
 * ImagePath for binding, while EditPhotoAsync clears the field. ConfirmChallengeAsync uploads that
 * file to the "challenges" bucket. It then sends the returned reference together with
 * ChallengeToDo.Id as a collect request. When both requests return OK, it broadcasts two messages
 * and shows a popup whose command closes it and leaves the page. A photo must be chosen before
 * confirming, or confirming does nothing.
 */
using DalroTia.Interfaces;
using DalroTia.Models;
using DalroTia.Utils;
using Plugin.Media;
using Plugin.Media.Abstractions;
using System;
using System.IO;
using System.Net;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace DalroTia.ViewModels
{
    public class CCollectChallangeViewModel : BaseViewModel
    {
        #region Constructer and prop

        public readonly ICCollectServices _ICCollectServices;
        /// <summary>
        /// Holds the selected photo, which ConfirmChallengeAsync reads; null means there is nothing
        /// to upload.
        /// </summary>
        MediaFile file;

        /// <summary>
        /// Each read of these command properties builds a new Command that wraps its handler.
        /// </summary>
        public ICommand PickPhotoCommand => new Command(PickPhoto);
        public ICommand TakePhotoCommand => new Command(TakePhoto);
        public ICommand ConfirmChallengeCommand => new Command(ConfirmChallengeAsync);
        public ICommand EditPhotoCommand => new Command(EditPhotoAsync);

        /// <summary>
        /// Clears the selection so that Confirm sends nothing until a new photo is taken or picked;
        /// ImagePath keeps the old preview.
        /// </summary>
        private void EditPhotoAsync(object obj)
        {
            file = null;
            IsValidPhoto = false;
        }

        public ICommand LeftMenuCommand => new Command(ReturnAsync);

        private async void ReturnAsync(object obj)
        {
            await Application.Current.MainPage.Navigation.PopAsync();
        }

        public ImageSource _ImagePath { get; set; }
        public ImageSource ImagePath { get => _ImagePath; set { _ImagePath = value; OnPropertyChanged(nameof(ImagePath)); } }

        bool isValidPhoto;
        public bool IsValidPhoto { get => isValidPhoto; set { isValidPhoto = value; OnPropertyChanged(nameof(IsValidPhoto)); } }


        /// <summary>
        /// Copied from the static list when the view model is built, so later changes to
        /// StaticList.ChallengeClickedToDoChild do not reach it.
        /// </summary>
        Challenge challengeToDo = StaticList.ChallengeClickedToDoChild;
        public Challenge ChallengeToDo { get => challengeToDo; set { challengeToDo = value; OnPropertyChanged(nameof(ChallengeToDo)); } }

        public CCollectChallangeViewModel(ICCollectServices cCollectServices)
        {
            _ICCollectServices = cCollectServices;

            HeaderTitle = "Développement personnel";
            IsVisibleIconMenuLeft = true;
            IconMenuLeft = "returnArrow.png";

            // Runs GetInfo on the thread pool without awaiting it; its task is discarded.
            _ = Task.Run(() => GetInfo());
        }
        #endregion

        #region Functions

        public async Task GetInfo()
        {
        }

        private async void TakePhoto()
        {
            try
            {
                var permissioncamera = await Permissions.CheckStatusAsync<Permissions.Camera>();
                var permissionwrite = await Permissions.CheckStatusAsync<Permissions.StorageWrite>();

                // If either permission is missing, both are requested again, and capture only goes
                // ahead when both end up Granted; otherwise the method returns silently.
                if (permissioncamera != PermissionStatus.Granted || permissionwrite != PermissionStatus.Granted)
                {

                    permissioncamera = await Permissions.RequestAsync<Permissions.Camera>();
                    permissionwrite = await Permissions.RequestAsync<Permissions.StorageWrite>();
                }

                if (permissioncamera == PermissionStatus.Granted && permissionwrite == PermissionStatus.Granted)
                {
                    await CrossMedia.Current.Initialize();

                    // Without a usable camera the method returns without any message.
                    if (!CrossMedia.Current.IsCameraAvailable ||
                        !CrossMedia.Current.IsTakePhotoSupported)
                    {
                        return;
                    }

                    // Scales the photo so its larger side is at most 500 pixels at quality 60,
                    // lets the user crop it, and saves a copy to the album.
                    file = await CrossMedia.Current.TakePhotoAsync(new StoreCameraMediaOptions
                    {
                        AllowCropping = true,
                        PhotoSize = PhotoSize.MaxWidthHeight,
                        MaxWidthHeight = 500,
                        CompressionQuality = 60,
                        SaveToAlbum = true,
                    });

                    // A cancelled capture leaves file null, which drops any earlier selection,
                    // while IsValidPhoto keeps its previous value.
                    if (file == null)
                        return;

                    IsValidPhoto = true;
                    // The lambda reads the file field each time the image source asks for a
                    // stream.
                    ImagePath = ImageSource.FromStream(() =>
                    {
                        return file.GetStream();
                    });
                }
            }
            catch (Exception ex)
            {
                // Any failure is shown as a message tagged with this class name instead of being
                // rethrown.
                ExceptionsMsgs.DisplayMsg(ex.Message, GetType().Name);
            }
        }

        private async void PickPhoto()
        {
            try
            {
                // Picking from the gallery checks only the storage-write permission.
                var permission = await Permissions.CheckStatusAsync<Permissions.StorageWrite>();

                if (permission != PermissionStatus.Granted)
                {
                    permission = await Permissions.RequestAsync<Permissions.StorageWrite>();
                }
                if (permission == PermissionStatus.Granted)
                {
                    await CrossMedia.Current.Initialize();

                    if (!CrossMedia.Current.IsPickPhotoSupported)
                    {
                        return;
                    }

                    // Uses the same 500-pixel and quality-60 limits as TakePhoto, but without
                    // cropping or saving to the album.
                    file = await CrossMedia.Current.PickPhotoAsync(new Plugin.Media.Abstractions.PickMediaOptions
                    {
                        PhotoSize = Plugin.Media.Abstractions.PhotoSize.MaxWidthHeight,
                        MaxWidthHeight = 500,
                        CompressionQuality = 60
                    });

                    if (file == null)
                        return;

                    IsValidPhoto = true;
                    ImagePath = ImageSource.FromStream(() =>
                    {
                        return file.GetStream();
                    });
                }


            }
            catch (Exception ex)
            {
                ExceptionsMsgs.DisplayMsg(ex.Message, GetType().Name);
            }
        }

        public async void ConfirmChallengeAsync()
        {
            // IsBusy blocks re-entry, so a second tap while a submit is running returns at once.
            if (IsBusy)
                return;
            IsBusy = true;

            try
            {
                if (file != null)
                {
                    // The photo is uploaded first, and the upload's MyObject, cast to string,
                    // becomes the Photo reference; an object that is not a string gives null.
                    var ResponseUpload = await _ICCollectServices.UploadPhoto(file.GetStream(), file.Path, nameBucket: "challenges");

                    if (ResponseUpload.StatusCode == HttpStatusCode.OK)
                    {
                        GetChallangeChild GetChallangeChild = new GetChallangeChild
                        {
                            Photo = ResponseUpload.MyObject as string,
                            IdChallenge = ChallengeToDo.Id
                        };

                        // The collect request is sent only after the upload returned OK; any other
                        // status ends the method without a message.
                        var ResponseCollect = await _ICCollectServices.CollectChallange(GetChallangeChild);

                        if (ResponseCollect.StatusCode == HttpStatusCode.OK)
                        {
                            // Notifies MessagingCenter subscribers that the challenge was sent,
                            // before the confirmation popup appears.
                            MessagingCenter.Send<string>("CChallangePage", "CChallengeReceivedPage");
                            MessagingCenter.Send<string>("FromCollectchallenge", "CHomeChallengePage");

                            await ShowPopupRealizationChallenge("Bien joué !", "Challenge envoyé", "Le crédit sera débloqué dès validation :-)"
                                , new Command(CloseAndGoBack));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionsMsgs.DisplayMsg(ex.Message, GetType().Name);
            }
            // Reached after success, a non-OK response or a caught exception, so the busy flag is
            // always released.
            IsBusy = false;
        }

        /// <summary>
        /// Closes the popup and then leaves the page; any exception in either step is ignored.
        /// </summary>
        private async void CloseAndGoBack(object obj)
        {
            try
            {
                ClosePopUp();
                await Application.Current.MainPage.Navigation.PopAsync();
            }
            catch (Exception)
            {

            }
        }
        #endregion
    }
}
