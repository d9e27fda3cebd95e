/*
 * Builds the challenge list's cards in code rather than XAML. The constructor sets a factory-based
 * DataTemplate, so LoadDataTemplate runs for each card the list creates. Each card reads Photo,
 * Value, Name, RemainingTimeText and RemainingTimePercentage from its challenge item. A tap runs a
 * command found on the binding context of a named root element, not on the item.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DalroTia.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CHomePage : ContentView
    {
		/// <summary>
		/// InitializeComponent must run first: ChallengeList and the element named
		/// "CchildHometpage" only exist after the XAML is loaded.
		/// </summary>
		public CHomePage()
		{
			InitializeComponent();
            // Each challenge card is built in code; its tap reaches SelectChallenge through the
            // root named "CchildHometpage".
            ChallengeList.ItemTemplate = new DataTemplate(LoadDataTemplate);
        }

        /// <summary>
        /// Returns a new control tree on every call, so no view instance is shared between cards.
        /// It returns object because that is the signature the DataTemplate factory expects.
        /// </summary>
        private object LoadDataTemplate()
        {
            var tapGesture = new TapGestureRecognizer();
            // The card's own binding context is the challenge item, so the command is read from
            // the named element's BindingContext instead. The lookup by name happens each time a
            // card is built.
            tapGesture.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.SelectChallenge", source: FindByName("CchildHometpage")));
            // The "." path passes the whole challenge item as the command parameter, so
            // SelectChallenge receives the tapped challenge itself.
            tapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));

            // AspectFill scales the photo to cover its whole area and crops whatever overflows.
            var photoImage = new FFImageLoading.Forms.CachedImage
            {
                Aspect = Aspect.AspectFill
            };
            photoImage.SetBinding(FFImageLoading.Forms.CachedImage.SourceProperty, new Binding("Photo"));

            var valueLabel = new Label
            {
                FontSize = Device.GetNamedSize(NamedSize.Caption, typeof(Label)),
                FontFamily = "RobotoM",
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = Color.FromRgba(8, 21, 40, 255)
            };
            // Filled from the item's Value and shown in the gold badge beside the sack icon.
            valueLabel.SetBinding(Label.TextProperty, new Binding("Value"));

            var nameLabel = new Label
            {
                LineBreakMode = LineBreakMode.TailTruncation,
                FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                VerticalTextAlignment = TextAlignment.Start,
                HorizontalTextAlignment = TextAlignment.Start,
                TextColor = Color.FromRgba(0, 0, 0, 255),
                FontFamily = "RobotoR"
            };
            // TailTruncation keeps a long name on one line and cuts it off at the end.
            nameLabel.SetBinding(Label.TextProperty, new Binding("Name"));

            var remainingTimeLabel = new Label
            {
                FontSize = Device.GetNamedSize(NamedSize.Caption, typeof(Label)),
                FontFamily = "RobotoR",
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = Color.FromRgba(108, 108, 108, 255)
            };
            remainingTimeLabel.SetBinding(Label.TextProperty, new Binding("RemainingTimeText"));

            // The 0 to 1 range means RemainingTimePercentage is read as a fraction. For example,
            // 0.25 fills a quarter of the track. The negative side margins stretch the slider 10
            // units past each edge of its column.
            var remainingTimeSlider = new Slider
            {
                ThumbImageSource = ImageSource.FromFile("challengeclock"),
                Minimum = 0,
                Maximum = 1,
                MinimumTrackColor = Color.FromRgba(24, 184, 255, 255),
                MaximumTrackColor = Color.Transparent,
                Margin = new Thickness(-10, 0, -10, 0)
            };
            remainingTimeSlider.SetBinding(Slider.ValueProperty, new Binding("RemainingTimePercentage"));

            // The tap recognizer sits on the outer frame, so a tap anywhere on the card selects
            // it.
            return new Frame
            {
                CornerRadius = 10,
                HasShadow = false,
                BorderColor = Color.FromRgba(214, 242, 255, 255),
                BackgroundColor = Color.White,
                Padding = 10,
                GestureRecognizers =
                {
                    tapGesture
                },

                Content = new Grid
                {
                    RowDefinitions = new RowDefinitionCollection
                    {
                        new RowDefinition{Height=new GridLength(1.0,GridUnitType.Star) },
                        new RowDefinition{Height=GridLength.Auto },
                        new RowDefinition{Height=GridLength.Auto },
                    },
                    RowSpacing = 10,
                    Children =
                    {
                        new Grid
                        {
                            // With no row or column definitions, both children share one cell and
                            // overlap. The badge frame is added second, so it is drawn over the
                            // photo, anchored to the bottom-right corner.
                            Children =
                            {
                                new Xamarin.Forms.PancakeView.PancakeView
                                {
                                    // Only the top two corners are rounded, which matches the top
                                    // of the card's 10-unit corner radius.
                                    CornerRadius = new CornerRadius(10, 10, 0, 0),
                                    Content = photoImage
                                },
                                new Frame
                                {
                                    Padding = 2,
                                    Margin = new Thickness(0,0,5,5),
                                    HeightRequest = 25,
                                    WidthRequest = 60,
                                    CornerRadius = 10,
                                    VerticalOptions = LayoutOptions.End,
                                    HorizontalOptions = LayoutOptions.End,
                                    Background = new LinearGradientBrush
                                    {
                                        StartPoint = new Point(0, 0),
                                        EndPoint = new Point(1, 0),
                                        GradientStops =
                                        {
                                            new GradientStop
                                            {
                                                // The gradient runs left to right, from point (0,0)
                                                // to point (1,0). With the first stop at offset 0.1,
                                                // the light gold stays solid across the first tenth
                                                // of the badge before it blends into the darker
                                                // gold.
                                                Color = Color.FromRgba(255, 228, 124,255),
                                                Offset = 0.1f
                                            },
                                            new GradientStop
                                            {
                                                Color = Color.FromRgba(229, 181, 0, 255),
                                                Offset = 1.0f
                                            }
                                        }
                                    },
                                    Content = new Grid
                                    {
                                        ColumnDefinitions = new ColumnDefinitionCollection
                                        {
                                            new ColumnDefinition{Width=GridLength.Auto },
                                            new ColumnDefinition{Width=GridLength.Auto },
                                        },
                                        Padding = new Thickness(2,0,2,0),
                                        Children =
                                        {
                                            {
                                                new FFImageLoading.Forms.CachedImage
                                                {
                                                    // The icon fills column 0 and the value label fills
                                                    // column 1. Both columns are sized to their content
                                                    // within the badge's 60-unit width request.
                                                    Source = ImageSource.FromFile("sackdollar"),
                                                    HeightRequest = 18,
                                                    WidthRequest = 18,
                                                },
                                                0, 0
                                            },
                                            { valueLabel, 1, 0 }
                                        }
                                    }
                                },
                            }
                        },
                        { nameLabel, 0, 1 },
                        {
                            new Grid
                            {
                                // The time text takes only the width it needs in the Auto column.
                                // The star column gives the rest of the row to the progress track.
                                ColumnDefinitions = new ColumnDefinitionCollection
                                {
                                    new ColumnDefinition{Width=GridLength.Auto },
                                    new ColumnDefinition{Width=new GridLength(1.0,GridUnitType.Star) },
                                },
                                Children =
                                {
                                    { remainingTimeLabel, 0, 0 },
                                    {
                                        new Frame
                                        {
                                            // This frame sits in the same cell as the slider and
                                            // behind it, at 14% opacity. It draws the faint track
                                            // that is visible because the slider's maximum track
                                            // color is transparent.
                                            Padding = 5,
                                            CornerRadius = 5,
                                            BackgroundColor = Color.FromRgba(24, 184, 255, 255),
                                            Opacity = 0.14,
                                            VerticalOptions = LayoutOptions.Center,
                                        },
                                        1, 0
                                    },
                                    { remainingTimeSlider, 1, 0 },
                                    {
                                        new Grid
                                        {
                                            // This transparent grid is added last to column 1, so
                                            // it lies above the slider in drawing order while
                                            // adding nothing visible.
                                            BackgroundColor = Color.Transparent
                                        },
                                        1, 0
                                    }
                                }
                            },
                            0, 2
                        },
                    }
                }
            };
        }
    }
}
