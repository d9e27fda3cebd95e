// Stand-in for Xamarin.Plugin.Calendar: the date picker calendar of the gift and challenge pages, bound to a selected date, a minimum date and an event dictionary.
using System;
using Xamarin.Forms;
using Xamarin.Plugin.Calendar.Models;

namespace Xamarin.Plugin.Calendar.Controls
{
    public class Calendar : ContentView
    {
        public static readonly BindableProperty EventsProperty =
            BindableProperty.Create(nameof(Events), typeof(EventCollection), typeof(Calendar));

        public static readonly BindableProperty SelectedDateProperty =
            BindableProperty.Create(nameof(SelectedDate), typeof(DateTime), typeof(Calendar), DateTime.Today, BindingMode.TwoWay);

        public static readonly BindableProperty MinimumDateProperty =
            BindableProperty.Create(nameof(MinimumDate), typeof(DateTime), typeof(Calendar), DateTime.MinValue);

        public static readonly BindableProperty EventIndicatorColorProperty =
            BindableProperty.Create(nameof(EventIndicatorColor), typeof(Color), typeof(Calendar), Color.Default);

        public static readonly BindableProperty TodayFillColorProperty =
            BindableProperty.Create(nameof(TodayFillColor), typeof(Color), typeof(Calendar), Color.Default);

        public static readonly BindableProperty TodayOutlineColorProperty =
            BindableProperty.Create(nameof(TodayOutlineColor), typeof(Color), typeof(Calendar), Color.Default);

        public static readonly BindableProperty EventTemplateProperty =
            BindableProperty.Create(nameof(EventTemplate), typeof(DataTemplate), typeof(Calendar));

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

        public Color EventIndicatorColor
        {
            get => (Color)GetValue(EventIndicatorColorProperty);
            set => SetValue(EventIndicatorColorProperty, value);
        }

        public Color TodayFillColor
        {
            get => (Color)GetValue(TodayFillColorProperty);
            set => SetValue(TodayFillColorProperty, value);
        }

        public Color TodayOutlineColor
        {
            get => (Color)GetValue(TodayOutlineColorProperty);
            set => SetValue(TodayOutlineColorProperty, value);
        }

        public DataTemplate EventTemplate
        {
            get => (DataTemplate)GetValue(EventTemplateProperty);
            set => SetValue(EventTemplateProperty, value);
        }
    }
}
