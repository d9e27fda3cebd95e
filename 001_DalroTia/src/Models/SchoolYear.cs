using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace DalroTia.Models
{
    /// <summary>
    /// A school year; the colours mark the chosen one while it is shown.
    /// </summary>
    public class SchoolYear : INotifyPropertyChanged
    {
        // Starts with the colours of an item that is not chosen.
        private string _Backgrouncolor = "#FFFFFF";
        private string _Textcolor = "#6C6C6C";

        public int Id { get; set; }
        public string Label { get; set; }

        public string Backgrouncolor
        {
            get
            {
                return _Backgrouncolor;
            }
            set
            {
                _Backgrouncolor = value;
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
