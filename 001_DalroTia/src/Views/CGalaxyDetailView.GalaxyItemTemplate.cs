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
            /// Builds one item card in code: a two-row grid with the photo and lock overlay stacked
            /// in row 0 and the price badge in row 1.
            /// </summary>
            internal object LoadDataTemplate()
            {
                var grid = new Grid();
                // Clipping keeps the photo and overlay inside the cell bounds.
                grid.IsClippedToBounds = true;
                // Both rows size to content, so the card height follows the 150-high photo, the 10
                // spacing and the 25-high badge.
                grid.RowDefinitions = (RowDefinitionCollection)new RowDefinitionCollectionTypeConverter().ConvertFromInvariantString("auto,auto");
                grid.RowSpacing = 10;

                var photoImage = new SvgCachedImage();
                Grid.SetRow(photoImage, 0);
                photoImage.SetBinding(CachedImage.SourceProperty, new Binding("Photo"));
                photoImage.HeightRequest = 150;
                grid.Children.Add(photoImage);

                var svgCachedImage = new SvgCachedImage();
                Grid.SetRow(svgCachedImage, 0);
                svgCachedImage.Source = (ImageSource)new FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString("couba.svg");
                svgCachedImage.HeightRequest = 66;
                svgCachedImage.WidthRequest = 46;
                svgCachedImage.HorizontalOptions = LayoutOptions.Center;
                svgCachedImage.VerticalOptions = LayoutOptions.Center;
                // Visible only when IsLocked is false, through the "inverter" converter. The
                // overlay is added after the photo in the same row, so it draws on top of it.
                svgCachedImage.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsLocked", converter: FindConverter("inverter")));
                grid.Children.Add(svgCachedImage);

                var frame2 = new Frame();
                Grid.SetRow(frame2, 1);
                frame2.Padding = new Thickness(2);
                frame2.HeightRequest = 25;
                frame2.CornerRadius = 10f;
                frame2.VerticalOptions = LayoutOptions.Center;
                frame2.HorizontalOptions = LayoutOptions.Center;
                frame2.HasShadow = false;
                // Gold badge, shown when IsLocked is true. frame4 below binds the same flag
                // through "inverter", so at most one badge shows for each item as long as that
                // converter inverts.
                frame2.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsLocked"));

                var linearGradientBrush = new LinearGradientBrush();
                linearGradientBrush.StartPoint = new Point(0, 0);
                linearGradientBrush.EndPoint = new Point(1, 0);
                var gradientStop = new GradientStop();
                // Gold gradient running left to right. The first stop at 0.1 keeps the leftmost
                // tenth in the lighter colour.
                gradientStop.Color = new Color(1, 0.8941176533699036, 0.48627451062202454, 1);
                gradientStop.Offset = 0.1f;
                linearGradientBrush.GradientStops.Add(gradientStop);
                var gradientStop2 = new GradientStop();
                gradientStop2.Color = new Color(0.8980392217636108, 0.7098039388656616, 0, 1);
                gradientStop2.Offset = 1f;
                linearGradientBrush.GradientStops.Add(gradientStop2);
                frame2.Background = linearGradientBrush;

                var grid2 = new Grid();
                grid2.ColumnDefinitions = (ColumnDefinitionCollection)new ColumnDefinitionCollectionTypeConverter().ConvertFromInvariantString("Auto,Auto");
                grid2.Padding = new Thickness(2, 0, 2, 0);

                var cachedImage2 = new CachedImage();
                Grid.SetColumn(cachedImage2, 0);
                cachedImage2.Source = (ImageSource)new FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString("sackdollar");
                cachedImage2.HeightRequest = 18;
                cachedImage2.WidthRequest = 18;
                grid2.Children.Add(cachedImage2);

                var label2 = new Label();
                Grid.SetColumn(label2, 1);
                label2.SetBinding(Label.TextProperty, new Binding("Cost"));
                label2.VerticalTextAlignment = TextAlignment.Center;
                label2.HorizontalTextAlignment = TextAlignment.Center;
                label2.FontSize = Device.GetNamedSize(NamedSize.Caption, typeof(Label));
                label2.FontFamily = "RobotoM";
                // Same text colour as label3, so the price reads the same on the gold and grey
                // badges.
                label2.TextColor = new Color(0.0313725508749485, 0.08235294371843338, 0.1568627506494522, 1);
                grid2.Children.Add(label2);

                frame2.Content = grid2;
                grid.Children.Add(frame2);

                var frame4 = new Frame();
                Grid.SetRow(frame4, 1);
                frame4.Padding = new Thickness(2);
                frame4.HeightRequest = 25;
                frame4.CornerRadius = 10f;
                frame4.VerticalOptions = LayoutOptions.Center;
                frame4.HorizontalOptions = LayoutOptions.Center;
                frame4.HasShadow = false;
                // Grey badge for items that are not locked. It shares row 1 with frame2 and relies
                // on the two opposite visibility bindings to avoid overlapping.
                frame4.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsLocked", converter: FindConverter("inverter")));

                var linearGradientBrush2 = new LinearGradientBrush();
                linearGradientBrush2.StartPoint = new Point(0, 0);
                linearGradientBrush2.EndPoint = new Point(1, 0);
                var gradientStop3 = new GradientStop();
                // Grey counterpart of the gold gradient, with the same direction and stop offsets.
                gradientStop3.Color = new Color(0.929411768913269, 0.929411768913269, 0.929411768913269, 1);
                gradientStop3.Offset = 0.1f;
                linearGradientBrush2.GradientStops.Add(gradientStop3);
                var gradientStop4 = new GradientStop();
                gradientStop4.Color = new Color(0.48627451062202454, 0.48627451062202454, 0.48627451062202454, 1);
                gradientStop4.Offset = 1f;
                linearGradientBrush2.GradientStops.Add(gradientStop4);
                frame4.Background = linearGradientBrush2;

                var grid4 = new Grid();
                grid4.ColumnDefinitions = (ColumnDefinitionCollection)new ColumnDefinitionCollectionTypeConverter().ConvertFromInvariantString("Auto,Auto");
                grid4.Padding = new Thickness(2, 0, 2, 0);

                // Duplicates the icon and cost label of frame2, so a change to one badge's layout
                // or font has to be repeated in the other.
                var cachedImage3 = new CachedImage();
                Grid.SetColumn(cachedImage3, 0);
                cachedImage3.Source = (ImageSource)new FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString("sackdollar");
                cachedImage3.HeightRequest = 18;
                cachedImage3.WidthRequest = 18;
                grid4.Children.Add(cachedImage3);

                var label3 = new Label();
                Grid.SetColumn(label3, 1);
                label3.SetBinding(Label.TextProperty, new Binding("Cost"));
                label3.VerticalTextAlignment = TextAlignment.Center;
                label3.HorizontalTextAlignment = TextAlignment.Center;
                label3.FontSize = Device.GetNamedSize(NamedSize.Caption, typeof(Label));
                label3.FontFamily = "RobotoM";
                label3.TextColor = new Color(0.0313725508749485, 0.08235294371843338, 0.1568627506494522, 1);
                grid4.Children.Add(label3);

                frame4.Content = grid4;
                grid.Children.Add(frame4);

                return grid;
            }

            private IValueConverter FindConverter(string key)
            {
                // Resource dictionaries are searched in the order parentValues lists them, and the
                // first one holding the key wins, before falling back to application resources. A
                // null parentValues skips straight to the application lookup.
                foreach (var parent in parentValues ?? Array.Empty<object>())
                {
                    if (parent is VisualElement element && element.Resources != null && element.Resources.TryGetValue(key, out var value))
                    {
                        // A resource found under the key that is not an IValueConverter yields
                        // null here, and the search does not continue to later parents.
                        return value as IValueConverter;
                    }
                }

                if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out var appValue))
                {
                    return appValue as IValueConverter;
                }

                // Returning null leaves the binding without a converter, so a visibility binding
                // would receive IsLocked unchanged rather than inverted.
                return null;
            }
        }
    }
}
