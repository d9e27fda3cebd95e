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
    public class PEditChallengeViewModel : PEditFormViewModel<ImageChallange, Challenge>
    {
        private readonly IPChallengesServices challengesServices;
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
        public ICommand EditChallenge => new Command(() => SaveAsync(NameChallange, "Merci de choisir le montant ", SendAsync));
        public ICommand DeleteChallenge => new Command(() => DeleteAsync("Suppression Challenge", Item?.Name, () => challengesServices.RemoveChallange(Item.Id)));

        public PEditChallengeViewModel(IPChallengesServices challengesServices)
            : base("Modifier Challenge", new ImageChallange().ImageListChallange(), image => image.UriImage, () => StaticList.ConfigMaxValue.MaxChallenge,
                () => StaticList.ChallengeClickedUpdate, "PChallengeToDoPage")
        {
            this.challengesServices = challengesServices;
        }

        protected override void Fill(Challenge challenge)
        {
            NameChallange = challenge.Name;
            ImagePath = challenge.Photo;
            SliderValue = challenge.Value;
            SetRange(DateTime.Today, challenge.EndDate);
        }

        private async Task<ResponseMessageObject> SendAsync()
        {
            Item.Photo = await PhotoToSend(challengesServices.UploadPhoto, "challenges", Item.Photo);
            Item.Name = NameChallange;
            Item.Value = Convert.ToInt32(SliderValue);
            Item.EndDate = DateTime.SpecifyKind(Events.Keys.Max().Date, DateTimeKind.Utc);
            return await challengesServices.UpdateChallenege(Item);
        }
    }
}
