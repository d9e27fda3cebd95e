using SQLite;
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace DalroTia.Models
{
    /// <summary>
    /// One time slot of one day for a child. The server sends Timeconfig and DayReference inside the
    /// slot; locally they are rows of their own tables, joined by TimeconfigId and DayReferenceId.
    /// The times and the expanded state change while the slot is shown.
    /// </summary>
    public class DayConfig : INotifyPropertyChanged
    {
        private TimeSpan _StartTime;
        private TimeSpan _EndTime;
        private bool _ExpanderProp;

        [PrimaryKey]
        public int Id { get; set; }
        public int ChildId { get; set; }
        public bool IsActivate { get; set; }
        public int TimeconfigId { get; set; }
        [Ignore]
        public TimeConfig Timeconfig { get; set; }
        public int DayReferenceId { get; set; }
        [Ignore]
        public DayReference DayReference { get; set; }

        public TimeSpan StartTime
        {
            get
            {
                return _StartTime;
            }
            set
            {
                _StartTime = value;
                OnPropertyChanged();
            }
        }

        public TimeSpan EndTime
        {
            get
            {
                return _EndTime;
            }
            set
            {
                _EndTime = value;
                OnPropertyChanged();
            }
        }

        public bool ExpanderProp
        {
            get
            {
                return _ExpanderProp;
            }
            set
            {
                _ExpanderProp = value;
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
