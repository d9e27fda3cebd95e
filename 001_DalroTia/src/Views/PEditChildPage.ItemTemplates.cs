/*
 * Builds collection-item templates in code. Each template wraps its content in a Grid that carries
 * a CommonStates group, and that group's Selected state paints the background white. The image
 * template shows a 75 by 75 cached image bound to UriImage. The tag template shows a rounded,
 * shadowless frame whose background, label text and text color come from bindings. The cursus and
 * school-year templates both return the tag template, so they share one layout.
 */
using FFImageLoading.Forms;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using DalroTia.Models;
using Xamarin.Forms.Internals;

namespace DalroTia.Views
{
    public partial class PEditChildPage : ContentPage
    {
        /// <summary>
        /// Each call returns a new group, so every created grid gets its own group instance.
        /// </summary>
        static VisualStateGroup CreateSelectionStates()
        {
            var group = new VisualStateGroup { Name = "CommonStates" };
            // The Normal state has no setters, so deselecting an item drops the white background.
            group.States.Add(new VisualState { Name = "Normal" });
            var selected = new VisualState { Name = "Selected" };
            selected.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = Color.White });
            group.States.Add(selected);
            return group;
        }

        internal static DataTemplate CreateImageItemTemplate()
        {
            return new DataTemplate(() =>
            {
                var grid = new Grid();
                VisualStateManager.GetVisualStateGroups(grid).Add(CreateSelectionStates());

                var image = new CachedImage
                {
                    HeightRequest = 75,
                    WidthRequest = 75
                };
                image.SetBinding(CachedImage.SourceProperty, "UriImage");

                grid.Children.Add(image);
                return grid;
            });
        }

        static DataTemplate CreateTagItemTemplate()
        {
            // This factory runs once for each realized item, giving each item its own grid, frame
            // and label.
            return new DataTemplate(() =>
            {
                var grid = new Grid
                {
                    Padding = new Thickness(0, 1, 0, 1),
                    HeightRequest = 75,
                    WidthRequest = 85
                };
                VisualStateManager.GetVisualStateGroups(grid).Add(CreateSelectionStates());

                var frame = new Frame
                {
                    BorderColor = new Color(0.8392156958580017, 0.9490196108818054, 1, 1),
                    HasShadow = false,
                    CornerRadius = 6,
                    Padding = new Thickness(7)
                };
                // The frame's fill comes from the item, but its border color stays fixed for every
                // item.
                frame.SetBinding(VisualElement.BackgroundColorProperty, "Backgrouncolor");

                var label = new Label
                {
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalTextAlignment = TextAlignment.Center
                };
                label.SetBinding(Label.TextProperty, "Label");
                label.SetBinding(Label.TextColorProperty, "Textcolor");

                frame.Content = label;
                grid.Children.Add(frame);
                return grid;
            });
        }

        internal static DataTemplate CreateCursusItemTemplate()
        {
            // Each call returns a new DataTemplate with the same layout as the tag template.
            return CreateTagItemTemplate();
        }

        internal static DataTemplate CreateSchoolYearItemTemplate()
        {
            return CreateTagItemTemplate();
        }
    }
}
