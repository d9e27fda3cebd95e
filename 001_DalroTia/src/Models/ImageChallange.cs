using System.Collections.ObjectModel;

namespace DalroTia.Models
{
    /// <summary>
    /// A picture a parent can choose for a challenge. UriImage is the name of a picture shipped
    /// with the app.
    /// </summary>
    public class ImageChallange
    {
        public string UriImage { get; set; }

        /// <summary>
        /// Each call creates new entries.
        /// </summary>
        public ObservableCollection<ImageChallange> ImageListChallange()
        {
            return new ObservableCollection<ImageChallange>
            {
                new ImageChallange(){UriImage="challenge1.png"},
                new ImageChallange(){UriImage="challenge2.png"},
                new ImageChallange(){UriImage="challenge3.png"},
                new ImageChallange(){UriImage="challenge4.png"},
                new ImageChallange(){UriImage="challenge5.png"},
                new ImageChallange(){UriImage="challenge6.png"}
            };
        }
    }
}
