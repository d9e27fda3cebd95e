// Stand-in for Xamarin.Plugin.Calendar: the date picker calendar of the gift and challenge pages, bound to a selected date, a minimum date and an event dictionary.
using System;
using Xamarin.Forms;
using Xamarin.Plugin.Calendar.Models;

namespace Xamarin.Plugin.Calendar.Controls
{
    /// <summary>
    /// Draws nothing; the plugin's calendar shows the month and sets SelectedDate when a day is
    /// tapped.
    /// </summary>
    public class Calendar : ContentView
    {
        public static readonly BindableProperty EventsProperty =
            BindableProperty.Create(nameof(Events), typeof(EventCollection), typeof(Calendar));

        public static readonly BindableProperty SelectedDateProperty =
            BindableProperty.Create(nameof(SelectedDate), typeof(DateTime), typeof(Calendar), DateTime.Today, BindingMode.TwoWay);

        public static readonly BindableProperty MinimumDateProperty =
            BindableProperty.Create(nameof(MinimumDate), typeof(DateTime), typeof(Calendar), DateTime.MinValue);

        public EventCollection Events
        {
            get => (EventCollection)GetValue(EventsProperty);
            set => SetValue(EventsProperty, value);
        }

        public DateTime SelectedDate
        {
            get => (DateTime)GetValue(SelectedDateProperty);
            set => SetValue(SelectedDateProperty, value);
        }

        public DateTime MinimumDate
        {
            get => (DateTime)GetValue(MinimumDateProperty);
            set => SetValue(MinimumDateProperty, value);
        }

        public Color EventIndicatorColor { get; set; } = Color.Default;

        public Color TodayFillColor { get; set; } = Color.Default;

        public Color TodayOutlineColor { get; set; } = Color.Default;

        public DataTemplate EventTemplate { get; set; }
    }
}
