using System.Collections.ObjectModel;

namespace DalroTia.Models
{
    /// <summary>
    /// A picture a parent can choose for a child. UriImage is the name of a picture shipped
    /// with the app.
    /// </summary>
    public class Avatars
    {
        public string UriImage { get; set; }

        /// <summary>
        /// Each call creates new entries.
        /// </summary>
        public ObservableCollection<Avatars> AvatarList()
        {
            return new ObservableCollection<Avatars>
            {
                new Avatars(){UriImage="avatar1.png"},
                new Avatars(){UriImage="avatar2.png"},
                new Avatars(){UriImage="avatar3.png"},
                new Avatars(){UriImage="avatar4.png"},
                new Avatars(){UriImage="avatar5.png"},
                new Avatars(){UriImage="avatar6.png"},
                new Avatars(){UriImage="avatar7.png"},
                new Avatars(){UriImage="avatar8.png"}
            };
        }
    }
}
