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
    /// Edits or deletes the gift in StaticList.GiftToUpdate. The form is filled when the page
    /// sends "PUpdateGiftViewModel".
    /// </summary>
    public class PUpdateGiftViewModel : PEditFormViewModel<ImageGift>
    {
        private readonly IAddGiftServices addGiftServices;
        private Gift gift;
        private string nameGift;

        public string NameGift
        {
            get => nameGift;
            set
            {
                nameGift = value;
                OnPropertyChanged(nameof(NameGift));
            }
        }
        public int MaxGift => StaticList.ConfigMaxValue.MaxGift;
        public DateTime DateMinimum => DateTime.Now.AddDays(-1);

        public ICommand GiftImage => PhotoCommand("Photo du cadeau");
        public ICommand AddGift => new Command(() =>
        {
            if (gift != null)
                SaveAsync(NameGift, "Merci de choisir le montant", SendAsync, "PGiftSentPage");
        });
        public ICommand DeleteGift => new Command(() =>
        {
            if (gift != null)
                DeleteAsync("Suppression Cadeau", gift.Name, () => addGiftServices.DeleteGift(gift.Id), "PGiftSentPage");
        });

        public PUpdateGiftViewModel(IAddGiftServices addGiftServices)
            : base("Modifier Cadeau", new ImageGift().ImageListGift(), image => image.UriImage, () => StaticList.ConfigMaxValue.MaxGift)
        {
            this.addGiftServices = addGiftServices;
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
            SetRange(gift.StartDate, gift.EndDate);
        }

        private async Task<ResponseMessageObject> SendAsync()
        {
            return await addGiftServices.UpdateGift(new EditGift
            {
                Id = gift.Id,
                Name = NameGift,
                Cost = Convert.ToInt32(SliderValue),
                StartDate = Events.Keys.Min().Date,
                EndDate = Events.Keys.Max().Date,
                Photo = await PhotoToSend(addGiftServices.UploadPhoto, "gifts", gift.Photo)
            });
        }
    }
}
