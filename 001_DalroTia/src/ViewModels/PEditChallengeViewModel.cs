using DalroTia.Interfaces;
using DalroTia.Models;
using DalroTia.RestClients;
using DalroTia.Utils;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace DalroTia.ViewModels
{
    /// <summary>
    /// Edits or deletes the challenge in StaticList.ChallengeClickedUpdate. The form is filled
    /// when the page sends "PEditChallengeViewModel".
    /// </summary>
    public class PEditChallengeViewModel : PEditFormViewModel<ImageChallange>
    {
        private readonly IPChallengesServices challengesServices;
        private Challenge challenge;
        private string nameChallange;

        public string NameChallange
        {
            get => nameChallange;
            set
            {
                nameChallange = value;
                OnPropertyChanged(nameof(NameChallange));
            }
        }
        public int MaxChallenge => StaticList.ConfigMaxValue.MaxChallenge;
        public DateTime DateMinimum => DateTime.Now;

        public ICommand ChallengeImage => PhotoCommand("Photo du challenge");
        public ICommand EditChallenge => new Command(() =>
        {
            if (challenge != null)
                SaveAsync(NameChallange, "Merci de choisir le montant ", SendAsync, "PChallengeToDoPage");
        });
        public ICommand DeleteChallenge => new Command(() =>
        {
            if (challenge != null)
                DeleteAsync("Suppression Challenge", challenge.Name, () => challengesServices.RemoveChallange(challenge.Id), "PChallengeToDoPage");
        });

        public PEditChallengeViewModel(IPChallengesServices challengesServices)
            : base("Modifier Challenge", new ImageChallange().ImageListChallange(), image => image.UriImage, () => StaticList.ConfigMaxValue.MaxChallenge)
        {
            this.challengesServices = challengesServices;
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
            SetRange(DateTime.Today, challenge.EndDate);
        }

        private async Task<ResponseMessageObject> SendAsync()
        {
            challenge.Photo = await PhotoToSend(challengesServices.UploadPhoto, "challenges", challenge.Photo);
            challenge.Name = NameChallange;
            challenge.Value = Convert.ToInt32(SliderValue);
            challenge.EndDate = DateTime.SpecifyKind(Events.Keys.Max().Date, DateTimeKind.Utc);
            return await challengesServices.UpdateChallenege(challenge);
        }
    }
}
