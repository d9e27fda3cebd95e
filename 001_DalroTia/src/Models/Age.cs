/*
 * Holds one age option with a display label and a numeric value. Only Backgrouncolor raises
 * PropertyChanged, so bindings refresh when the color changes but not when Id, Label or Value
 * change. AgeList builds a new list of eleven entries for ages 6 through 16 on each call, and it
 * does not depend on the instance it is called on.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace DalroTia.Models
{
    public class Age : INotifyPropertyChanged
    {
        private string _Backgrouncolor;
        public int Id { get; set; }

        public string Label { get; set; }

        public int Value { get; set; }

        public string Backgrouncolor
        {
            get
            {
                return _Backgrouncolor;
            }
            set
            {
                _Backgrouncolor = value;
                // The explicit name equals what CallerMemberName would supply from this setter.
                OnPropertyChanged("Backgrouncolor");
            }
        }

        public ObservableCollection<Age> AgeList()
        {
            // Each entry leaves Id at 0 and Backgrouncolor null until they are assigned.
            return new ObservableCollection<Age>
            {
                new Age(){Label="6 year",Value=6},
                new Age(){Label="7 years",Value=7},
                new Age(){Label="8 years",Value=8},
                new Age(){Label="9 year",Value=9},
                new Age(){Label="10 years",Value=10},
                new Age(){Label="11 years",Value=11},
                new Age(){Label="12 year",Value=12},
                new Age(){Label="13 years",Value=13},
                new Age(){Label="14 years",Value=14},
                new Age(){Label="15 years",Value=15},
                new Age(){Label="16 years",Value=16}
            };
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            // When no handler is subscribed, the null-conditional call raises nothing.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
