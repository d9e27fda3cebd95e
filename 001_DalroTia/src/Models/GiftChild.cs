using Newtonsoft.Json;
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace DalroTia.Models
{
    /// <summary>
    /// A gift as the child sees it: WalletValue is what the child already saved towards it,
    /// NegociateValue the amount the child is choosing to add (changed while shown).
    /// </summary>
    public class GiftChild : INotifyPropertyChanged
    {
        private int _NegociateValue;

        public int Id { get; set; }
        public string Name { get; set; }
        public string Photo { get; set; }
        public int Cost { get; set; }
        public int WalletValue { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
        public bool Taken { get; set; }
        public DateTime? TakenDate { get; set; }
        public bool IsBusy { get; set; }

        [JsonIgnore]
        public int NegociateValue
        {
            get
            {
                return _NegociateValue;
            }
            set
            {
                _NegociateValue = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// What is still missing to buy the gift.
        /// </summary>
        [JsonIgnore]
        public int RestGiftSolde => Cost - WalletValue;

        [JsonIgnore]
        public bool EnabledBuy => !Taken;

        [JsonIgnore]
        public bool EnabledNegociate => !Taken && RestGiftSolde > 0;

        [JsonIgnore]
        public string DurationText => Models.DurationText.Format(EndDate - DateTime.Now);

        [JsonIgnore]
        public string WonDurationText => Models.DurationText.Format(DateTime.Now - (TakenDate ?? DateTime.Now));

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
