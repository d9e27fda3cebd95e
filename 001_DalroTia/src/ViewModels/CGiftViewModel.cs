using DalroTia.Models;
using DalroTia.Services;
using DalroTia.Interfaces;
using DalroTia.Utils;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace DalroTia.ViewModels
{
    /// <summary>
    /// The single gift list page: the received-gift list and its buy and save-up commands, shown
    /// under the names the page binds, with the balance and the fun-mode warning.
    /// </summary>
    public class CGiftViewModel : CGiftReceivedViewModel
    {
        public CGiftViewModel(IChildGift childGift, ISQLiteServices sQLiteServices) : base(childGift, sQLiteServices)
        {
            // Sent by the page when it appears and on back.
            MessagingCenter.Subscribe<string>(this, "CGiftPage", (sender) =>
            {
                Task.Run(async () =>
                {
                    SoldeChild = StaticList.ChildBalance;
                    // Buying needs the normal mode, so the warning shows while fun time runs.
                    VisiFrameMode = Settings._StatusInitSwitch;
                    await GetInfo();
                });
            });
        }

        public ObservableCollection<GiftChild> ListGift => ListGiftReceived;

        int soldeChild;
        public int SoldeChild
        {
            get => soldeChild;
            set
            {
                soldeChild = value;
                OnPropertyChanged(nameof(SoldeChild));
            }
        }

        bool visiFrameMode;
        public bool VisiFrameMode
        {
            get => visiFrameMode;
            set
            {
                visiFrameMode = value;
                OnPropertyChanged(nameof(VisiFrameMode));
            }
        }

        GiftChild selectedGift;
        public GiftChild SelectedGift
        {
            get => selectedGift;
            set
            {
                selectedGift = value;
                OnPropertyChanged(nameof(SelectedGift));
            }
        }

        protected override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
            if (propertyName == nameof(ListGiftReceived))
            {
                base.OnPropertyChanged(nameof(ListGift));
            }
        }
    }
}
