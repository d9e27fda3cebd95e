/*
 * Builds, in code, the visual tree for one galaxy item: a photo, an SVG overlay centred on it, and
 * a cost badge below in a gold or a grey style. LoadDataTemplate creates fresh controls on every
 * call and binds them by name to Photo, IsLocked and Cost of whatever binding context each item
 * gets. The "inverter" converter is resolved by FindConverter while the tree is built, not when
 * the bindings are applied. The IsLocked flag alone decides which badge, and whether the overlay,
 * is visible.
 */
using System;
using FFImageLoading.Forms;
using FFImageLoading.Svg.Forms;
using Xamarin.Forms;

namespace DalroTia.Views
{
    public partial class CGalaxyDetailView : ContentPage
    {
        private sealed partial class GalaxyItemTemplate
        {
            /// <summary>
            /// Returns a new Grid on each call, so no control is shared between items. Each call
            /// looks up "inverter" twice.
            /// </summary>
            internal object LoadDataTemplate()
            {
                var grid = new Grid();
                grid.IsClippedToBounds = true;
                // Two content-sized rows: row 0 holds the photo and overlay, and row 1 holds both
                // badges. RowSpacing puts 10 units between them.
                grid.RowDefinitions = (RowDefinitionCollection)new RowDefinitionCollectionTypeConverter().ConvertFromInvariantString("auto,auto");
                grid.RowSpacing = 10;

                // The photo fixes only its height at 150. Its width comes from the grid, and
                // IsClippedToBounds keeps it inside the grid.
                var photoImage = new SvgCachedImage();
                Grid.SetRow(photoImage, 0);
                photoImage.SetBinding(CachedImage.SourceProperty, new Binding("Photo"));
                photoImage.HeightRequest = 150;
                grid.Children.Add(photoImage);

                // Added after the photo into the same row and cell, so it is drawn on top of it,
                // centred at 46 by 66.
                var overlayImage = new SvgCachedImage();
                Grid.SetRow(overlayImage, 0);
                overlayImage.Source = (ImageSource)new FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString("couba.svg");
                overlayImage.HeightRequest = 66;
                overlayImage.WidthRequest = 46;
                overlayImage.HorizontalOptions = LayoutOptions.Center;
                overlayImage.VerticalOptions = LayoutOptions.Center;
                // Shown under the same condition as unlockedBadge. If FindConverter returns null,
                // the Binding passes IsLocked through unconverted.
                overlayImage.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsLocked", converter: FindConverter("inverter")));
                grid.Children.Add(overlayImage);

                var lockedBadge = new Frame();
                Grid.SetRow(lockedBadge, 1);
                lockedBadge.Padding = new Thickness(2);
                lockedBadge.HeightRequest = 25;
                lockedBadge.CornerRadius = 10f;
                lockedBadge.VerticalOptions = LayoutOptions.Center;
                lockedBadge.HorizontalOptions = LayoutOptions.Center;
                lockedBadge.HasShadow = false;
                // Gold badge, shown when IsLocked is true. unlockedBadge below binds the same flag
                // through "inverter", so at most one badge shows for each item as long as that
                // converter inverts.
                lockedBadge.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsLocked"));

                // Start (0,0) to end (1,0) are relative points, so the gradient runs left to right
                // across the badge. With the first stop at offset 0.1, the leftmost tenth is the
                // solid start colour.
                var goldBrush = new LinearGradientBrush();
                goldBrush.StartPoint = new Point(0, 0);
                goldBrush.EndPoint = new Point(1, 0);
                var goldStartStop = new GradientStop();
                goldStartStop.Color = new Color(1, 0.8941176533699036, 0.48627451062202454, 1);
                goldStartStop.Offset = 0.1f;
                goldBrush.GradientStops.Add(goldStartStop);
                var goldEndStop = new GradientStop();
                goldEndStop.Color = new Color(0.8980392217636108, 0.7098039388656616, 0, 1);
                goldEndStop.Offset = 1f;
                goldBrush.GradientStops.Add(goldEndStop);
                lockedBadge.Background = goldBrush;

                var lockedBadgeGrid = new Grid();
                // Two Auto columns size the icon and the cost text to their content. Because the
                // badge is centred rather than filled, a longer Cost string gives a wider badge.
                lockedBadgeGrid.ColumnDefinitions = (ColumnDefinitionCollection)new ColumnDefinitionCollectionTypeConverter().ConvertFromInvariantString("Auto,Auto");
                lockedBadgeGrid.Padding = new Thickness(2, 0, 2, 0);

                var lockedCostIcon = new CachedImage();
                Grid.SetColumn(lockedCostIcon, 0);
                lockedCostIcon.Source = (ImageSource)new FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString("sackdollar");
                // The badge is 25 high with 2 padding on each side, leaving 21 for content, so the
                // 18-unit icon fits without being squeezed.
                lockedCostIcon.HeightRequest = 18;
                lockedCostIcon.WidthRequest = 18;
                lockedBadgeGrid.Children.Add(lockedCostIcon);

                var lockedCostLabel = new Label();
                Grid.SetColumn(lockedCostLabel, 1);
                lockedCostLabel.SetBinding(Label.TextProperty, new Binding("Cost"));
                lockedCostLabel.VerticalTextAlignment = TextAlignment.Center;
                lockedCostLabel.HorizontalTextAlignment = TextAlignment.Center;
                // Named sizes are chosen per platform, so the caption size in points can differ
                // between devices.
                lockedCostLabel.FontSize = Device.GetNamedSize(NamedSize.Caption, typeof(Label));
                lockedCostLabel.FontFamily = "RobotoM";
                // Same text colour as unlockedCostLabel, so the price reads the same on the gold
                // and grey badges.
                lockedCostLabel.TextColor = new Color(0.0313725508749485, 0.08235294371843338, 0.1568627506494522, 1);
                lockedBadgeGrid.Children.Add(lockedCostLabel);

                lockedBadge.Content = lockedBadgeGrid;
                grid.Children.Add(lockedBadge);

                var unlockedBadge = new Frame();
                Grid.SetRow(unlockedBadge, 1);
                unlockedBadge.Padding = new Thickness(2);
                unlockedBadge.HeightRequest = 25;
                unlockedBadge.CornerRadius = 10f;
                unlockedBadge.VerticalOptions = LayoutOptions.Center;
                unlockedBadge.HorizontalOptions = LayoutOptions.Center;
                unlockedBadge.HasShadow = false;
                // Grey badge for items that are not locked. It shares row 1 with lockedBadge and
                // relies on the two opposite visibility bindings to avoid overlapping.
                unlockedBadge.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsLocked", converter: FindConverter("inverter")));

                // Same direction and stop offsets as goldBrush, so only the colours tell the two
                // badges apart.
                var greyBrush = new LinearGradientBrush();
                greyBrush.StartPoint = new Point(0, 0);
                greyBrush.EndPoint = new Point(1, 0);
                var greyStartStop = new GradientStop();
                greyStartStop.Color = new Color(0.929411768913269, 0.929411768913269, 0.929411768913269, 1);
                greyStartStop.Offset = 0.1f;
                greyBrush.GradientStops.Add(greyStartStop);
                var greyEndStop = new GradientStop();
                greyEndStop.Color = new Color(0.48627451062202454, 0.48627451062202454, 0.48627451062202454, 1);
                greyEndStop.Offset = 1f;
                greyBrush.GradientStops.Add(greyEndStop);
                unlockedBadge.Background = greyBrush;

                var unlockedBadgeGrid = new Grid();
                unlockedBadgeGrid.ColumnDefinitions = (ColumnDefinitionCollection)new ColumnDefinitionCollectionTypeConverter().ConvertFromInvariantString("Auto,Auto");
                unlockedBadgeGrid.Padding = new Thickness(2, 0, 2, 0);

                // Duplicates the icon and cost label of lockedBadge, so a change to one badge's layout
                // or font has to be repeated in the other.
                var unlockedCostIcon = new CachedImage();
                Grid.SetColumn(unlockedCostIcon, 0);
                unlockedCostIcon.Source = (ImageSource)new FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString("sackdollar");
                unlockedCostIcon.HeightRequest = 18;
                unlockedCostIcon.WidthRequest = 18;
                unlockedBadgeGrid.Children.Add(unlockedCostIcon);

                var unlockedCostLabel = new Label();
                Grid.SetColumn(unlockedCostLabel, 1);
                unlockedCostLabel.SetBinding(Label.TextProperty, new Binding("Cost"));
                unlockedCostLabel.VerticalTextAlignment = TextAlignment.Center;
                unlockedCostLabel.HorizontalTextAlignment = TextAlignment.Center;
                unlockedCostLabel.FontSize = Device.GetNamedSize(NamedSize.Caption, typeof(Label));
                unlockedCostLabel.FontFamily = "RobotoM";
                unlockedCostLabel.TextColor = new Color(0.0313725508749485, 0.08235294371843338, 0.1568627506494522, 1);
                unlockedBadgeGrid.Children.Add(unlockedCostLabel);

                unlockedBadge.Content = unlockedBadgeGrid;
                grid.Children.Add(unlockedBadge);

                return grid;
            }

            /// <summary>
            /// Walks parentValues in order and stops at the first VisualElement whose Resources
            /// contain the key. If no such element is found, it falls back to the application
            /// resources, and it returns null if neither has the key.
            /// </summary>
            private IValueConverter FindConverter(string key)
            {
                // A null parentValues is treated as empty, so the search goes straight to the
                // application resources.
                foreach (var parent in parentValues ?? Array.Empty<object>())
                {
                    if (parent is VisualElement element && element.Resources != null && element.Resources.TryGetValue(key, out var value))
                    {
                        // The search ends at the first match even when the value there is not an
                        // IValueConverter. In that case it returns null and does not go on to
                        // outer elements or the application.
                        return value as IValueConverter;
                    }
                }

                // Application.Current can be null when no application has been created, so it is
                // checked before its Resources are read.
                if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out var appValue))
                {
                    return appValue as IValueConverter;
                }

                // A null result gives a Binding with no converter, so the bound property receives
                // the raw IsLocked value.
                return null;
            }
        }
    }
}
