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
    public class PUpdateGiftViewModel : PEditFormViewModel<ImageGift, Gift>
    {
        private readonly IAddGiftServices addGiftServices;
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
        public ICommand AddGift => new Command(() => SaveAsync(NameGift, "Merci de choisir le montant", SendAsync));
        public ICommand DeleteGift => new Command(() => DeleteAsync("Suppression Cadeau", Item?.Name, () => addGiftServices.DeleteGift(Item.Id)));

        public PUpdateGiftViewModel(IAddGiftServices addGiftServices)
            : base("Modifier Cadeau", new ImageGift().ImageListGift(), image => image.UriImage, () => StaticList.ConfigMaxValue.MaxGift,
                () => StaticList.GiftToUpdate, "PGiftSentPage")
        {
            this.addGiftServices = addGiftServices;
        }

        protected override void Fill(Gift gift)
        {
            NameGift = gift.Name;
            ImagePath = gift.Photo;
            SliderValue = gift.Cost;
            SetRange(gift.StartDate, gift.EndDate);
        }

        private async Task<ResponseMessageObject> SendAsync()
        {
            return await addGiftServices.UpdateGift(new EditGift
            {
                Id = Item.Id,
                Name = NameGift,
                Cost = Convert.ToInt32(SliderValue),
                StartDate = Events.Keys.Min().Date,
                EndDate = Events.Keys.Max().Date,
                Photo = await PhotoToSend(addGiftServices.UploadPhoto, "gifts", Item.Photo)
            });
        }
    }
}
