using System.Collections.ObjectModel;

namespace DalroTia.Models
{
    /// <summary>
    /// A picture a parent can choose for a gift. UriImage is the name of a picture shipped
    /// with the app.
    /// </summary>
    public class ImageGift
    {
        public string UriImage { get; set; }

        /// <summary>
        /// Each call creates new entries.
        /// </summary>
        public ObservableCollection<ImageGift> ImageListGift()
        {
            return new ObservableCollection<ImageGift>
            {
                new ImageGift(){UriImage="gift1.png"},
                new ImageGift(){UriImage="gift2.png"},
                new ImageGift(){UriImage="gift3.png"},
                new ImageGift(){UriImage="gift4.png"},
                new ImageGift(){UriImage="gift5.png"},
                new ImageGift(){UriImage="gift6.png"}
            };
        }
    }
}
