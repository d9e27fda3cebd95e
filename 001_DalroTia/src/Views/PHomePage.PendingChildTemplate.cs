/*
 * Builds, in code, the list-item template for a child account that is not yet activated. Each item
 * becomes a rounded white card with a circular photo, a "not verified" badge overlapping the
 * photo, the bound full name above a fixed "not activated" caption, an activation button and a
 * top-right dots menu. Most bindings read properties of the item. The two command bindings instead
 * read commands from the BindingContext of the element found by the name "Phomepage". The item
 * itself supplies each command's parameter.
 */
using System;
using Newtonsoft.Json.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ImageCircle.Forms.Plugin.Abstractions;
using FFImageLoading.Svg.Forms;

namespace DalroTia.Views
{
    public partial class PHomePage : ContentPage
    {
        /// <summary>
        /// Shared by every card: the light blue draws the card border, and the accent blue colours
        /// the name and the activation button.
        /// </summary>
        private static readonly Color LightBlue = Color.FromHex("#D6F2FF");
        private static readonly Color AccentBlue = Color.FromHex("#18B8FF");

        /// <summary>
        /// The lambda runs each time the list needs a new item view, so every card gets its own
        /// fresh tree of views, and FindByName is called at that moment rather than once.
        /// </summary>
        private DataTemplate LoadPendingChildTemplate()
        {
            return new DataTemplate(() =>
            {
                // The outer padding of 5 is what leaves a gap between neighbouring cards.
                var root = new Grid
                {
                    Padding = new Thickness(5)
                };

                // A padding of 1 keeps the content almost flush with the rounded border.
                var card = new Frame
                {
                    BackgroundColor = Color.White,
                    CornerRadius = 20f,
                    Padding = new Thickness(1),
                    BorderColor = LightBlue,
                    HasShadow = true
                };

                // This grid has a single Auto row, and both the content grid and the menu grid go
                // into row 0, so the menu is drawn over the top-right corner of the content.
                var cardGrid = new Grid
                {
                    RowDefinitions = new RowDefinitionCollection
                    {
                        new RowDefinition { Height = GridLength.Auto }
                    },
                    RowSpacing = 0
                };

                // Column 0 holds the photo and its badge; column 1 holds the name and the button.
                var contentGrid = new Grid
                {
                    ColumnDefinitions = new ColumnDefinitionCollection
                    {
                        new ColumnDefinition { Width = GridLength.Auto },
                        new ColumnDefinition { Width = GridLength.Auto }
                    },
                    ColumnSpacing = 20,
                    Padding = new Thickness(15, 15, 15, 20)
                };

                var photo = new CircleImage
                {
                    HeightRequest = 90,
                    WidthRequest = 90,
                    BorderColor = Color.White,
                    BorderThickness = 5f,
                    Aspect = Aspect.AspectFit
                };
                photo.SetBinding(Image.SourceProperty, new Binding("Photo"));
                Grid.SetColumn(photo, 0);
                contentGrid.Children.Add(photo);

                // The badge shares column 0 with the photo and sits at the bottom centre of it.
                // The bottom margin of -14 pushes it down past the photo's lower edge so it
                // overlaps the rim.
                var badgeOuter = new Frame
                {
                    HeightRequest = 40,
                    WidthRequest = 40,
                    CornerRadius = 40f,
                    VerticalOptions = LayoutOptions.End,
                    HorizontalOptions = LayoutOptions.Center,
                    Margin = new Thickness(0, 0, 0, -14),
                    Padding = new Thickness(0),
                    HasShadow = false
                };
                Grid.SetColumn(badgeOuter, 0);

                // The outer frame is 40 and the inner one is 32, which leaves a ring of (40 - 32)
                // / 2 = 4 units around the icon.
                var badgeInner = new Frame
                {
                    HeightRequest = 32,
                    WidthRequest = 32,
                    CornerRadius = 32f,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    HasShadow = false,
                    Padding = new Thickness(0)
                };

                // The icon source is fixed, so every card built from this template shows the
                // not-verified badge.
                var badgeIcon = new SvgCachedImage
                {
                    Source = "notVerified.svg",
                    Aspect = Aspect.Fill
                };

                badgeInner.Content = badgeIcon;
                badgeOuter.Content = badgeInner;
                contentGrid.Children.Add(badgeOuter);

                // Row 0 (Auto) fits the name label. Row 1 (Star) takes the remaining height, and
                // the button's EndAndExpand option pushes it to the bottom of that row.
                var infoGrid = new Grid
                {
                    RowDefinitions = new RowDefinitionCollection
                    {
                        new RowDefinition { Height = GridLength.Auto },
                        new RowDefinition { Height = GridLength.Star }
                    },
                    RowSpacing = 2
                };
                Grid.SetColumn(infoGrid, 1);

                var nameSpan = new Span
                {
                    FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                    FontFamily = "RobotoR",
                    FontAttributes = FontAttributes.Bold,
                    TextColor = AccentBlue
                };
                nameSpan.SetBinding(Span.TextProperty, new Binding("FullName"));

                var formattedText = new FormattedString();
                formattedText.Spans.Add(nameSpan);
                // A newline span puts the status caption on a second line inside the same label as
                // the name.
                formattedText.Spans.Add(new Span { Text = Environment.NewLine });
                formattedText.Spans.Add(new Span
                {
                    Text = "Compte non activé",
                    FontSize = Device.GetNamedSize(NamedSize.Caption, typeof(Label))
                });

                var nameLabel = new Label
                {
                    FormattedText = formattedText
                };
                Grid.SetRow(nameLabel, 0);
                infoGrid.Children.Add(nameLabel);

                // This frame acts as the button. It has no Clicked event, so its tap is handled
                // only by the gesture recognizer below.
                var activateButton = new Frame
                {
                    BackgroundColor = AccentBlue,
                    CornerRadius = 20f,
                    VerticalOptions = LayoutOptions.EndAndExpand,
                    Padding = new Thickness(10),
                    HasShadow = true
                };
                Grid.SetRow(activateButton, 1);

                var activateTap = new TapGestureRecognizer();
                // The command comes from the page-level BindingContext because the item does not
                // carry it. The parameter is only the item's ActivationCode.
                activateTap.SetBinding(TapGestureRecognizer.CommandProperty,
                    new Binding("BindingContext.ActivateCommand", source: FindByName("Phomepage")));
                activateTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("ActivationCode"));
                activateButton.GestureRecognizers.Add(activateTap);

                // The label column is Auto and the icon column is Star, so the link icon takes
                // whatever width is left after the text.
                var activateGrid = new Grid
                {
                    ColumnDefinitions = new ColumnDefinitionCollection
                    {
                        new ColumnDefinition { Width = GridLength.Auto },
                        new ColumnDefinition { Width = GridLength.Star }
                    },
                    ColumnSpacing = 5
                };

                var activateLabel = new Label
                {
                    Text = "Activez ce compte",
                    FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                    VerticalTextAlignment = TextAlignment.Center,
                    TextColor = Color.White
                };
                Grid.SetColumn(activateLabel, 0);
                activateGrid.Children.Add(activateLabel);

                var linkIcon = new SvgCachedImage
                {
                    Source = "icLink.svg",
                    HeightRequest = 16,
                    WidthRequest = 16
                };
                Grid.SetColumn(linkIcon, 1);
                activateGrid.Children.Add(linkIcon);

                activateButton.Content = activateGrid;
                infoGrid.Children.Add(activateButton);
                contentGrid.Children.Add(infoGrid);
                cardGrid.Children.Add(contentGrid);

                // The menu grid is placed in row 0 of the card grid and aligned to the end and
                // start, which lands it in the card's top-right corner, above the content grid.
                var menuGrid = new Grid
                {
                    Padding = new Thickness(10, 10, 20, 10),
                    HorizontalOptions = LayoutOptions.End,
                    VerticalOptions = LayoutOptions.Start
                };
                Grid.SetRow(menuGrid, 0);

                var deleteTap = new TapGestureRecognizer();
                // The path "." passes the whole item to the delete command, unlike activation,
                // which passes only one property.
                deleteTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
                deleteTap.SetBinding(TapGestureRecognizer.CommandProperty,
                    new Binding("BindingContext.DeleteChildCommand", source: FindByName("Phomepage")));
                menuGrid.GestureRecognizers.Add(deleteTap);

                // A width of 4 and a height of 22 give the narrow vertical dots glyph; the whole
                // padded menu grid, not just this icon, receives the tap.
                var menuIcon = new SvgCachedImage
                {
                    Source = "menuDotsSvg.svg",
                    BackgroundColor = Color.Transparent,
                    HeightRequest = 22,
                    WidthRequest = 4
                };
                menuGrid.Children.Add(menuIcon);
                cardGrid.Children.Add(menuGrid);

                // The card is assembled last, and the root grid it sits in is the view returned
                // for each item.
                card.Content = cardGrid;
                root.Children.Add(card);
                return root;
            });
        }
    }
}
