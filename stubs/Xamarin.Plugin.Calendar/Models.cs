// Stand-in for Xamarin.Plugin.Calendar: the calendar's events, a dictionary from a date to that day's events.
using System;
using System.Collections;
using System.Collections.Generic;
using Xamarin.Forms;

namespace Xamarin.Plugin.Calendar.Models
{
    public class EventCollection : Dictionary<DateTime, ICollection>
    {
    }

    public class DayEventCollection<T> : List<T>
    {
        public Color EventIndicatorColor { get; set; }

        public Color EventIndicatorSelectedColor { get; set; }
    }
}
