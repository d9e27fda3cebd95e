using Newtonsoft.Json;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;

namespace DalroTia.Models
{
    /// <summary>
    /// A program, subject or chapter of the curriculum; Subjects holds the level below. A leaf is
    /// chosen with a switch, any other item opens its subjects.
    /// </summary>
    public class Program : INotifyPropertyChanged
    {
        private bool _IsSelected;

        public int Id { get; set; }
        public string Name { get; set; }
        public string Photo { get; set; }
        public List<Program> Subjects { get; set; }

        public bool IsSelected
        {
            get
            {
                return _IsSelected;
            }
            set
            {
                _IsSelected = value;
                OnPropertyChanged();
            }
        }

        [JsonIgnore]
        public bool IsVisibleSwitch => Subjects == null || Subjects.Count == 0;

        [JsonIgnore]
        public bool IsVisisbleImage => !IsVisibleSwitch;

        /// <summary>
        /// Names of the subjects below, separated by commas.
        /// </summary>
        [JsonIgnore]
        public string SubjectsFormatted => Subjects == null ? string.Empty : string.Join(", ", Subjects.Select(x => x.Name));

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
