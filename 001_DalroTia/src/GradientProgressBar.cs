using Xamarin.Forms;

namespace DalroTia
{
    /// <summary>
    /// Progress bar filled from the left with a horizontal gradient, showing the percentage as
    /// text. Percentage runs from 0 to 1.
    /// </summary>
    public class GradientProgressBar : ContentView
    {
        public static readonly BindableProperty PercentageProperty = Create(nameof(Percentage), typeof(double), 0.0);
        public static readonly BindableProperty GradientStartColorProperty = Create(nameof(GradientStartColor), typeof(Color), Color.Default);
        public static readonly BindableProperty GradientEndColorProperty = Create(nameof(GradientEndColor), typeof(Color), Color.Default);
        public static readonly BindableProperty BarBackgroundColorProperty = Create(nameof(BarBackgroundColor), typeof(Color), Color.White);
        public static readonly BindableProperty TextColorProperty = Create(nameof(TextColor), typeof(Color), Color.Black);
        public static readonly BindableProperty AlternativeTextColorProperty = Create(nameof(AlternativeTextColor), typeof(Color), Color.Black);
        public static readonly BindableProperty CornerRadiusProperty = Create(nameof(CornerRadius), typeof(float), 0f);
        public static readonly BindableProperty FontSizeProperty = Create(nameof(FontSize), typeof(double), 12.0);

        readonly Frame track = new Frame { Padding = 0, HasShadow = false, IsClippedToBounds = true };
        readonly Grid bar = new Grid { ColumnSpacing = 0 };
        readonly BoxView fill = new BoxView();
        readonly Label text = new Label { HorizontalTextAlignment = TextAlignment.Center, VerticalTextAlignment = TextAlignment.Center };

        public GradientProgressBar()
        {
            bar.ColumnDefinitions.Add(new ColumnDefinition());
            bar.ColumnDefinitions.Add(new ColumnDefinition());
            bar.Children.Add(fill, 0, 0);
            bar.Children.Add(text, 0, 0);
            Grid.SetColumnSpan(text, 2);
            track.Content = bar;
            Content = track;
            Refresh();
        }

        public double Percentage { get => (double)GetValue(PercentageProperty); set => SetValue(PercentageProperty, value); }
        public Color GradientStartColor { get => (Color)GetValue(GradientStartColorProperty); set => SetValue(GradientStartColorProperty, value); }
        public Color GradientEndColor { get => (Color)GetValue(GradientEndColorProperty); set => SetValue(GradientEndColorProperty, value); }
        public Color BarBackgroundColor { get => (Color)GetValue(BarBackgroundColorProperty); set => SetValue(BarBackgroundColorProperty, value); }
        public Color TextColor { get => (Color)GetValue(TextColorProperty); set => SetValue(TextColorProperty, value); }
        public Color AlternativeTextColor { get => (Color)GetValue(AlternativeTextColorProperty); set => SetValue(AlternativeTextColorProperty, value); }
        public float CornerRadius { get => (float)GetValue(CornerRadiusProperty); set => SetValue(CornerRadiusProperty, value); }
        public double FontSize { get => (double)GetValue(FontSizeProperty); set => SetValue(FontSizeProperty, value); }

        static BindableProperty Create(string name, System.Type type, object defaultValue)
        {
            return BindableProperty.Create(name, type, typeof(GradientProgressBar), defaultValue,
                propertyChanged: (bindable, oldValue, newValue) => ((GradientProgressBar)bindable).Refresh());
        }

        void Refresh()
        {
            double percentage = Percentage < 0 ? 0 : Percentage > 1 ? 1 : Percentage;
            bar.ColumnDefinitions[0].Width = new GridLength(percentage, GridUnitType.Star);
            bar.ColumnDefinitions[1].Width = new GridLength(1 - percentage, GridUnitType.Star);
            fill.IsVisible = percentage > 0;
            fill.Background = new LinearGradientBrush(new GradientStopCollection
            {
                new GradientStop(GradientStartColor, 0),
                new GradientStop(GradientEndColor, 1)
            }, new Point(0, 0), new Point(1, 0));
            track.BackgroundColor = BarBackgroundColor;
            track.CornerRadius = CornerRadius;
            text.Text = $"{percentage:P0}";
            text.FontSize = FontSize;
            // The text sits mostly on the bar once past half, and on the background before.
            text.TextColor = percentage >= 0.5 ? TextColor : AlternativeTextColor;
        }
    }
}
