using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace DalroTia.Models
{
    /// <summary>
    /// A choice button (value, frequency or period); its colours change while it is shown.
    /// </summary>
    public class DataViewsModel : INotifyPropertyChanged
    {
        // Starts with the colours of an item that is not chosen.
        private string _Backgroundcolor = "#FFFFFF";
        private string _Bordercolor = "#D6F2FF";
        private string _Textcolor = "#6C6C6C";

        public int Id { get; set; }
        public string Value { get; set; }

        public string Backgroundcolor
        {
            get
            {
                return _Backgroundcolor;
            }
            set
            {
                _Backgroundcolor = value;
                OnPropertyChanged();
            }
        }

        public string Bordercolor
        {
            get
            {
                return _Bordercolor;
            }
            set
            {
                _Bordercolor = value;
                OnPropertyChanged();
            }
        }

        public string Textcolor
        {
            get
            {
                return _Textcolor;
            }
            set
            {
                _Textcolor = value;
                OnPropertyChanged();
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
