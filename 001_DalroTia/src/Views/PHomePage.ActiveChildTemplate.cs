/*
 * Builds the card layout that a list on this page shows for each bound item: a white header with a
 * round photo, name, last connection time and a tappable love-message link, then a 2×2 grid of
 * action tiles with a round mode button on top. Display values bind to the item itself. Every tap
 * binds to a command on the page's own BindingContext, so the item views hold no logic of their
 * own. Six of the seven commands receive the item's Id, and the menu command receives the whole
 * item. The returned template only takes effect once it is assigned to a list's ItemTemplate.
 */
using FFImageLoading.Forms;
using FFImageLoading.Svg.Forms;
using ImageCircle.Forms.Plugin.Abstractions;
using Sharpnado.Shades;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.PancakeView;

namespace DalroTia.Views
{
    public partial class PHomePage : ContentPage
    {
        /// <summary>
        /// Returns a new template on each call. Callers only need one instance, which they can
        /// reuse for every item because the factory below builds the views.
        /// </summary>
        DataTemplate LoadActiveChildTemplate()
        {
            // Xamarin.Forms runs this factory each time it needs another item view. Each item
            // therefore gets its own separate tree of views and bindings, and nothing here is
            // shared between items.
            return new DataTemplate(() =>
            {
                // Named sizes are read inside the factory, so they follow the platform's Label
                // sizes and are read again for each new item view.
                double mediumSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label));
                double smallSize = Device.GetNamedSize(NamedSize.Small, typeof(Label));
                double captionSize = Device.GetNamedSize(NamedSize.Caption, typeof(Label));
                double microSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label));
                // Shared by the Éducation, Challenge, Rapport and Cadeaux tiles for both border
                // and text, and used as the mode button's fill.
                Color accentColor = Color.FromHex("#17B8FF");
                Color badgeColor = Color.FromHex("#ED0077");

                // The 90×90 size and 5-unit white border frame the photo. Aspect.Fill stretches
                // the source to that square instead of cropping it.
                CircleImage photo = new CircleImage
                {
                    HeightRequest = 90,
                    WidthRequest = 90,
                    BorderColor = Color.White,
                    BorderThickness = 5,
                    Aspect = Aspect.Fill
                };
                // A plain path with no source resolves against the item set as BindingContext, so
                // "Photo" is read from each list item.
                photo.SetBinding(Image.SourceProperty, "Photo");

                // The outer 40-unit frame holds a 32-unit inner frame, which leaves a 4-unit ring
                // on each side around the SVG. The badge shares the photo's grid cell and is
                // bottom-aligned there. Its −14 bottom margin lets it extend past the cell so it
                // overlaps the lower edge of the photo.
                Frame verifiedFrame = new Frame
                {
                    HeightRequest = 40,
                    WidthRequest = 40,
                    CornerRadius = 40,
                    VerticalOptions = LayoutOptions.End,
                    HorizontalOptions = LayoutOptions.Center,
                    Margin = new Thickness(0, 0, 0, -14),
                    Padding = 0,
                    HasShadow = false,
                    Content = new Frame
                    {
                        HeightRequest = 32,
                        WidthRequest = 32,
                        CornerRadius = 32,
                        HorizontalOptions = LayoutOptions.Center,
                        VerticalOptions = LayoutOptions.Center,
                        HasShadow = false,
                        Padding = 0,
                        Content = new SvgCachedImage
                        {
                            Source = "verified.svg",
                            Aspect = Aspect.Fill
                        }
                    }
                };

                // Bold medium name text. Its colour is set from its own hex literal instead of
                // from accentColor.
                Label fullNameLabel = new Label
                {
                    FontSize = mediumSize,
                    FontFamily = "RobotoR",
                    FontAttributes = FontAttributes.Bold,
                    TextColor = Color.FromHex("#18B8FF")
                };
                fullNameLabel.SetBinding(Label.TextProperty, "FullName");

                // A fixed caption. The value itself comes from the item's LastConnexion in the
                // label below, in the next row of infoGrid.
                Label lastConnexionTitle = new Label
                {
                    Text = "Dernière connexion",
                    FontSize = captionSize
                };

                Label lastConnexionLabel = new Label
                {
                    FontSize = captionSize
                };
                lastConnexionLabel.SetBinding(Label.TextProperty, "LastConnexion");

                // EndAndExpand, together with the Star last row of infoGrid, pushes this link to
                // the bottom of the header's text column. The Auto first column sizes to the
                // 16-unit icon, and the label takes the rest.
                Grid loveMessageGrid = new Grid
                {
                    VerticalOptions = LayoutOptions.EndAndExpand,
                    ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = GridLength.Auto },
                        new ColumnDefinition { Width = GridLength.Star }
                    }
                };
                // The tap sits on the whole grid, so touching either the icon or the text triggers
                // it.
                TapGestureRecognizer loveMessageTap = new TapGestureRecognizer();
                // With source set to the page, the path "BindingContext.SendLoveMsgCommand" reads
                // the command from the page's view model rather than from the item. Without
                // source, the path would be looked up on the item and find nothing.
                loveMessageTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.SendLoveMsgCommand", source: this));
                // This binding has no source, so it resolves against the item, and the command
                // receives the item's Id.
                loveMessageTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, "Id");
                loveMessageGrid.GestureRecognizers.Add(loveMessageTap);
                loveMessageGrid.Children.Add(new CachedImage
                {
                    Source = "xxhdpiemailheart.png",
                    HeightRequest = 16,
                    WidthRequest = 16
                }, 0, 0);
                loveMessageGrid.Children.Add(new Label
                {
                    Text = "Envoyez un mot d'amour",
                    FontSize = smallSize,
                    VerticalTextAlignment = TextAlignment.Center
                }, 1, 0);

                // Three Auto rows hold the name, the caption title and the last connection value.
                // The Star fourth row takes any height the photo column adds, which lets the
                // love-message link sit at the bottom.
                Grid infoGrid = new Grid
                {
                    RowSpacing = 2,
                    RowDefinitions =
                    {
                        new RowDefinition { Height = GridLength.Auto },
                        new RowDefinition { Height = GridLength.Auto },
                        new RowDefinition { Height = GridLength.Auto },
                        new RowDefinition { Height = GridLength.Star }
                    }
                };
                infoGrid.Children.Add(fullNameLabel, 0, 0);
                infoGrid.Children.Add(lastConnexionTitle, 0, 1);
                infoGrid.Children.Add(lastConnexionLabel, 0, 2);
                infoGrid.Children.Add(loveMessageGrid, 0, 3);

                // Padding is left, top, right, bottom, so the header has 20 units of space below
                // it and 15 on the other sides. Both columns are Auto, so the text column only
                // takes the width it needs.
                Grid headerGrid = new Grid
                {
                    ColumnSpacing = 20,
                    Padding = new Thickness(15, 15, 15, 20),
                    ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = GridLength.Auto },
                        new ColumnDefinition { Width = GridLength.Auto }
                    }
                };
                // The photo and the verified badge go into the same cell. The badge is added
                // second, so it is drawn above the photo.
                headerGrid.Children.Add(photo, 0, 0);
                headerGrid.Children.Add(verifiedFrame, 0, 0);
                headerGrid.Children.Add(infoGrid, 1, 0);

                // The CornerRadius arguments are top-left, top-right, bottom-left, bottom-right.
                // Only the top corners are rounded, which matches the 20-unit radius of the outer
                // MainFrame.
                PancakeView header = new PancakeView
                {
                    BackgroundColor = Color.White,
                    CornerRadius = new CornerRadius(20, 20, 0, 0),
                    Content = headerGrid
                };

                // This grid is placed in the same mainGrid cell as the header. End and Start
                // alignment pin it to the top-right corner over the header, and the padding
                // enlarges the area that accepts taps around the small icon.
                Grid menuGrid = new Grid
                {
                    Padding = new Thickness(10, 10, 20, 10),
                    HorizontalOptions = LayoutOptions.End,
                    VerticalOptions = LayoutOptions.Start
                };
                TapGestureRecognizer menuTap = new TapGestureRecognizer();
                // Same page-view-model lookup as the other commands: the page is the source and
                // BindingContext is the first step of the path.
                menuTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.MenuChildCommand", source: this));
                // The "." path passes the whole item, not its Id, to MenuChildCommand.
                menuTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
                menuGrid.GestureRecognizers.Add(menuTap);
                menuGrid.Children.Add(new SvgCachedImage
                {
                    Source = "menuDotsSvg.svg",
                    BackgroundColor = Color.Transparent,
                    HeightRequest = 22,
                    WidthRequest = 4
                });

                // Its 1-unit height fills the fixed 1-unit middle row of mainGrid. It uses the
                // same colour as the MainFrame border.
                BoxView separator = new BoxView
                {
                    HeightRequest = 1,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    BackgroundColor = Color.FromHex("#D6F2FF")
                };

                // Two Auto columns and two Auto rows hold the four tiles. Centring the grid
                // horizontally keeps them grouped around the mode button, which shares this row of
                // mainGrid.
                Grid actionsGrid = new Grid
                {
                    BackgroundColor = Color.Transparent,
                    Padding = 15,
                    RowSpacing = 8,
                    ColumnSpacing = 30,
                    HorizontalOptions = LayoutOptions.Center,
                    ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = GridLength.Auto },
                        new ColumnDefinition { Width = GridLength.Auto }
                    },
                    RowDefinitions =
                    {
                        new RowDefinition { Height = GridLength.Auto },
                        new RowDefinition { Height = GridLength.Auto }
                    }
                };
                // When the item's IsActivated is false, all four tiles are hidden. The mode button
                // is placed separately in the same row and has no visibility binding, so it stays
                // visible.
                actionsGrid.SetBinding(VisualElement.IsVisibleProperty, "IsActivated");

                // Each tile repeats the same pattern: an icon in an Auto column and a label in a
                // Star column, wrapped in a rounded bordered Frame that carries its own tap
                // command.
                Grid educationGrid = new Grid
                {
                    ColumnSpacing = 10,
                    VerticalOptions = LayoutOptions.Center,
                    ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = GridLength.Auto },
                        new ColumnDefinition { Width = GridLength.Star }
                    }
                };
                educationGrid.Children.Add(new CachedImage { Source = "Artboardxxhdpi" }, 0, 0);
                educationGrid.Children.Add(new Label
                {
                    Text = "Éducation",
                    HorizontalTextAlignment = TextAlignment.Start,
                    FontSize = captionSize,
                    FontFamily = "RobotoR",
                    TextColor = accentColor
                }, 1, 0);
                // The right padding of 35, compared with 10 on the badge tiles, reserves space on
                // the right side of this tile.
                Frame educationFrame = new Frame
                {
                    CornerRadius = 20,
                    BorderColor = accentColor,
                    Padding = new Thickness(10, 10, 35, 10),
                    HeightRequest = 20,
                    HasShadow = false,
                    Content = educationGrid
                };
                // Sends the item's Id to the page's EducationCommand.
                TapGestureRecognizer educationTap = new TapGestureRecognizer();
                educationTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.EducationCommand", source: this));
                educationTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, "Id");
                educationFrame.GestureRecognizers.Add(educationTap);
                actionsGrid.Children.Add(educationFrame, 0, 0);

                // A third Auto column holds the count badge. Tiles without a badge use only two
                // columns.
                Grid challengeGrid = new Grid
                {
                    ColumnSpacing = 10,
                    VerticalOptions = LayoutOptions.Center,
                    ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = GridLength.Auto },
                        new ColumnDefinition { Width = GridLength.Star },
                        new ColumnDefinition { Width = GridLength.Auto }
                    }
                };
                challengeGrid.Children.Add(new CachedImage { Source = "challengexxxhdpi.png" }, 0, 0);
                challengeGrid.Children.Add(new Label
                {
                    Text = "Challenge",
                    HorizontalTextAlignment = TextAlignment.Start,
                    FontSize = captionSize,
                    FontFamily = "RobotoR",
                    TextColor = accentColor
                }, 1, 0);
                // Micro white text sits centred inside the pink 20×20 badge below.
                Label challengeCountLabel = new Label
                {
                    VerticalOptions = LayoutOptions.Center,
                    TextColor = Color.White,
                    FontSize = microSize,
                    HorizontalOptions = LayoutOptions.Center
                };
                // The badge text shows the item's ChNtVdCount value as it stands. No formatting or
                // limit is applied, so a long value still has to fit the 20-unit badge.
                challengeCountLabel.SetBinding(Label.TextProperty, "ChNtVdCount");
                // With a 20-unit corner radius on a 20×20 frame and zero padding, the count label
                // fills a round pink disc.
                Frame challengeBadge = new Frame
                {
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.End,
                    HeightRequest = 20,
                    WidthRequest = 20,
                    CornerRadius = 20,
                    Padding = 0,
                    BackgroundColor = badgeColor,
                    HasShadow = false,
                    Content = challengeCountLabel
                };
                // The badge's visibility follows ChallengetoValidate and not the count. A count of
                // zero is still shown if that flag is true.
                challengeBadge.SetBinding(VisualElement.IsVisibleProperty, "ChallengetoValidate");
                challengeGrid.Children.Add(challengeBadge, 2, 0);
                // This tile uses equal padding of 10 because the badge column already fills the
                // right side.
                Frame challengeFrame = new Frame
                {
                    CornerRadius = 20,
                    BorderColor = accentColor,
                    Padding = new Thickness(10, 10, 10, 10),
                    HeightRequest = 20,
                    HasShadow = false,
                    Content = challengeGrid
                };
                TapGestureRecognizer challengeTap = new TapGestureRecognizer();
                challengeTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.ChallengeCommand", source: this));
                challengeTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, "Id");
                challengeFrame.GestureRecognizers.Add(challengeTap);
                // Column 1, row 0 is the top-right tile.
                actionsGrid.Children.Add(challengeFrame, 1, 0);

                // The Rapport tile uses the same two-column layout as Éducation, with no badge.
                Grid reportGrid = new Grid
                {
                    ColumnSpacing = 10,
                    VerticalOptions = LayoutOptions.Center,
                    ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = GridLength.Auto },
                        new ColumnDefinition { Width = GridLength.Star }
                    }
                };
                reportGrid.Children.Add(new CachedImage { Source = "reportxxxhdpi" }, 0, 0);
                reportGrid.Children.Add(new Label
                {
                    Text = "Rapport",
                    HorizontalTextAlignment = TextAlignment.Start,
                    FontSize = captionSize,
                    FontFamily = "RobotoR",
                    TextColor = accentColor
                }, 1, 0);
                // The right padding of 35 matches the Éducation tile, the other tile without a
                // badge.
                Frame reportFrame = new Frame
                {
                    CornerRadius = 20,
                    BorderColor = accentColor,
                    Padding = new Thickness(10, 10, 35, 10),
                    HeightRequest = 20,
                    HasShadow = false,
                    Content = reportGrid
                };
                TapGestureRecognizer reportTap = new TapGestureRecognizer();
                reportTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.ReportCommand", source: this));
                reportTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, "Id");
                reportFrame.GestureRecognizers.Add(reportTap);
                // Column 1, row 1 puts Rapport at the bottom right, diagonally opposite Éducation.
                actionsGrid.Children.Add(reportFrame, 1, 1);

                // The Cadeaux tile uses the same three-column layout as Challenge, with a badge in
                // the last column.
                Grid giftGrid = new Grid
                {
                    ColumnSpacing = 10,
                    VerticalOptions = LayoutOptions.Center,
                    ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = GridLength.Auto },
                        new ColumnDefinition { Width = GridLength.Star },
                        new ColumnDefinition { Width = GridLength.Auto }
                    }
                };
                giftGrid.Children.Add(new CachedImage { Source = "giftxxxhdpi" }, 0, 0);
                giftGrid.Children.Add(new Label
                {
                    Text = "Cadeaux",
                    HorizontalTextAlignment = TextAlignment.Start,
                    FontSize = captionSize,
                    FontFamily = "RobotoR",
                    TextColor = accentColor
                }, 1, 0);
                Label giftCountLabel = new Label
                {
                    VerticalOptions = LayoutOptions.Center,
                    TextColor = Color.White,
                    FontSize = microSize,
                    HorizontalOptions = LayoutOptions.Center
                };
                // Shows the item's GtNtSnCount in the gift badge, with the same lack of formatting
                // as the challenge count.
                giftCountLabel.SetBinding(Label.TextProperty, "GtNtSnCount");
                Frame giftBadge = new Frame
                {
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.End,
                    HeightRequest = 20,
                    WidthRequest = 20,
                    CornerRadius = 20,
                    Padding = 0,
                    BackgroundColor = badgeColor,
                    HasShadow = false,
                    Content = giftCountLabel
                };
                // Visibility follows GifttoValidate independently of the count text.
                giftBadge.SetBinding(VisualElement.IsVisibleProperty, "GifttoValidate");
                giftGrid.Children.Add(giftBadge, 2, 0);
                Frame giftFrame = new Frame
                {
                    CornerRadius = 20,
                    BorderColor = accentColor,
                    Padding = new Thickness(10, 10, 10, 10),
                    HeightRequest = 20,
                    HasShadow = false,
                    Content = giftGrid
                };
                TapGestureRecognizer giftTap = new TapGestureRecognizer();
                giftTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.GiftCommand", source: this));
                giftTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, "Id");
                giftFrame.GestureRecognizers.Add(giftTap);
                // Column 0, row 1 puts Cadeaux at the bottom left, so each badge tile sits
                // diagonally opposite the other.
                actionsGrid.Children.Add(giftFrame, 0, 1);

                // Setting the corner radius equal to the 70-unit size rounds the button into a
                // circle. The 5-unit near-white border separates it from the tiles it sits over.
                // Its font uses the Button named size, not the Label sizes read above.
                Button modeButton = new Button
                {
                    HeightRequest = 70,
                    WidthRequest = 70,
                    CornerRadius = 70,
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Center,
                    Padding = 5,
                    FontAttributes = FontAttributes.Bold,
                    FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Button)),
                    TextColor = Color.White,
                    BackgroundColor = accentColor,
                    BorderColor = Color.FromHex("#F7FDFF"),
                    BorderWidth = 5
                };
                // The button's caption is the item's ModeAppName, and tapping it sends the item's
                // Id to the page's ModeCommand.
                modeButton.SetBinding(Button.TextProperty, "ModeAppName");
                modeButton.SetBinding(Button.CommandProperty, new Binding("BindingContext.ModeCommand", source: this));
                modeButton.SetBinding(Button.CommandParameterProperty, "Id");

                // Sharpnado Shadows wraps the button to draw a shadow in a shape matching its
                // 70-unit corner radius.
                Shadows modeShadows = new Shadows
                {
                    CornerRadius = 70,
                    Shades = new List<Shade>
                    {
                        new Shade
                        {
                            // The positive Y offset of 10 moves the shade down, so it appears
                            // below the button. An opacity of 0.2 keeps it faint.
                            Offset = new Point(0, 10),
                            Opacity = 0.2,
                            Color = Color.FromHex("#009BFE")
                        }
                    },
                    Content = modeButton
                };

                // The rows are the header, a fixed 1-unit separator row and the actions row. Zero
                // row spacing lets the separator touch the header and the tiles with no gaps.
                Grid mainGrid = new Grid
                {
                    RowSpacing = 0,
                    RowDefinitions =
                    {
                        new RowDefinition { Height = GridLength.Auto },
                        new RowDefinition { Height = 1 },
                        new RowDefinition { Height = GridLength.Auto }
                    }
                };
                mainGrid.Children.Add(header, 0, 0);
                // Shares row 0 with the header and, being added later, is drawn above it so the
                // menu dots stay tappable.
                mainGrid.Children.Add(menuGrid, 0, 0);
                mainGrid.Children.Add(separator, 0, 1);
                // The actions grid and the shadowed mode button share row 2. The button is added
                // last, so it is drawn on top, centred over the tile grid.
                mainGrid.Children.Add(actionsGrid, 0, 2);
                mainGrid.Children.Add(modeShadows, 0, 2);

                // A transparent frame with 1-unit padding and a light blue border draws a thin
                // outline around the whole card, with 20-unit rounded corners.
                Frame MainFrame = new Frame
                {
                    BackgroundColor = Color.Transparent,
                    CornerRadius = 20,
                    Padding = 1,
                    BorderColor = Color.FromHex("#D6F2FF"),
                    Content = mainGrid
                };
                // The factory returns this frame as the root view of the item. All the bindings
                // above resolve once the list assigns the item as its BindingContext.
                return MainFrame;
            });
        }
    }
}
