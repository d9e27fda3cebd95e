/*
 * Builds the parent home page in code: a header with child counts, a refreshable list of active
 * children, a strip of pending children, and an empty state with an add button, all bound to the
 * ParentModelLocator view model.
 */
using FFImageLoading.Forms;
using FFImageLoading.Svg.Forms;
using Sharpnado.Shades;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace DalroTia.Views
{
    public partial class PHomePage : ContentPage
    {
        // The page registers itself under this name; the item templates bind through it.
        private PHomePage Phomepage;

        /// <summary>
        /// HasChildren and its inverted form keep the children area and the empty state from
        /// showing together, and a pending count of 0 hides both pending sections.
        /// </summary>
        private void InitializeComponent()
        {
            INameScope nameScope = NameScope.GetNameScope(this) ?? new NameScope();
            NameScope.SetNameScope(this, nameScope);
            nameScope.RegisterName("Phomepage", this);
            if (StyleId == null)
                StyleId = "Phomepage";
            Phomepage = this;

            Shell.SetNavBarIsVisible(this, false);
            Shell.SetNavBarHasShadow(this, false);
            Shell.SetBackgroundColor(this, Color.FromHex("#009BFE"));
            ControlTemplate = (ControlTemplate)LookupResource("PancakeParentHeader");
            SetBinding(BindingContextProperty, new Binding("PHomeViewModel", source: LookupResource("ParentModelLocator")));
            NavigationPage.SetHasNavigationBar(this, false);
            BackgroundColor = Color.FromHex("#F7FDFF");

            var inverter = (IValueConverter)LookupResource("inverter");

            var rootGrid = new Grid
            {
                Margin = new Thickness(15, 0, 15, 0),
                RowSpacing = 0,
                RowDefinitions = { AutoRow(), StarRow(), AutoRow() }
            };
            Grid.SetRow(rootGrid, 0);

            // Header
            var header = new Grid
            {
                RowSpacing = 3,
                VerticalOptions = LayoutOptions.EndAndExpand,
                BackgroundColor = Color.FromHex("#F7FDFF"),
                Margin = new Thickness(0, 0, 0, 10),
                RowDefinitions = { AutoRow(), AutoRow(), AutoRow() }
            };
            Grid.SetRow(header, 0);

            var titleLabel = new Label
            {
                Text = "Mon espace",
                HorizontalTextAlignment = TextAlignment.Center,
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                FontFamily = "RobotoL",
                TextColor = Color.Black
            };
            Grid.SetRow(titleLabel, 0);
            header.Children.Add(titleLabel);

            var subtitleLabel = new Label
            {
                Text = "Contrôle parental positif",
                HorizontalTextAlignment = TextAlignment.Center,
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                FontFamily = "RobotoM",
                FontAttributes = FontAttributes.Bold,
                TextColor = Color.Black
            };
            Grid.SetRow(subtitleLabel, 1);
            header.Children.Add(subtitleLabel);

            var childrenCountLabel = new Label();
            Grid.SetRow(childrenCountLabel, 2);
            childrenCountLabel.HorizontalTextAlignment = TextAlignment.Center;
            childrenCountLabel.FontSize = Device.GetNamedSize(NamedSize.Caption, typeof(Label));
            childrenCountLabel.FontFamily = "RobotoL";
            childrenCountLabel.TextColor = Color.FromHex("#6C6C6C");
            childrenCountLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("HasChildren"));
            var activeSpan = new Span();
            activeSpan.SetBinding(Span.TextProperty, new Binding("ActiveChild", stringFormat: "{0} actifs ."));
            var inactiveSpan = new Span();
            inactiveSpan.SetBinding(Span.TextProperty, new Binding("NotActiveChild", stringFormat: "{0} inactifs"));
            var countText = new FormattedString();
            countText.Spans.Add(activeSpan);
            countText.Spans.Add(inactiveSpan);
            childrenCountLabel.FormattedText = countText;
            header.Children.Add(childrenCountLabel);

            var noChildLabel = new Label
            {
                Text = "Pas d'enfant !",
                HorizontalTextAlignment = TextAlignment.Center,
                FontSize = Device.GetNamedSize(NamedSize.Caption, typeof(Label)),
                FontFamily = "RobotoL",
                FontAttributes = FontAttributes.Bold,
                TextColor = Color.FromHex("#6C6C6C")
            };
            Grid.SetRow(noChildLabel, 2);
            noChildLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("HasChildren", converter: inverter));
            header.Children.Add(noChildLabel);

            rootGrid.Children.Add(header);

            // Children area
            var childrenArea = new Grid
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                RowDefinitions = { StarRow(), AutoRow() }
            };
            Grid.SetRow(childrenArea, 1);
            childrenArea.SetBinding(VisualElement.IsVisibleProperty, new Binding("HasChildren"));

            var refreshView = new RefreshView { RefreshColor = Color.FromHex("#009BFE") };
            Grid.SetRow(refreshView, 0);
            refreshView.SetBinding(RefreshView.IsRefreshingProperty, new Binding("IsBusyRefresh", BindingMode.TwoWay));
            refreshView.SetBinding(RefreshView.CommandProperty, new Binding("GetListChild"));
            refreshView.SetBinding(VisualElement.IsVisibleProperty, new Binding("VisibilityEmptyList", converter: inverter));

            var childrenScroll = new ScrollView { VerticalScrollBarVisibility = ScrollBarVisibility.Never };

            var childrenGrid = new Grid
            {
                RowSpacing = 20,
                RowDefinitions = { AutoRow(), AutoRow() }
            };

            var activeChildrenStack = new StackLayout { Spacing = 20 };
            Grid.SetRow(activeChildrenStack, 0);
            activeChildrenStack.SetBinding(BindableLayout.ItemsSourceProperty, new Binding("ListChildActive"));
            BindableLayout.SetItemTemplate(activeChildrenStack, LoadActiveChildTemplate());
            childrenGrid.Children.Add(activeChildrenStack);

            var pendingAlert = new Grid
            {
                RowSpacing = 10,
                Margin = new Thickness(0, 40, 0, 0),
                RowDefinitions = { AutoRow(), AutoRow() }
            };
            Grid.SetRow(pendingAlert, 1);
            var pendingAlertTrigger = new DataTrigger(typeof(Grid))
            {
                Binding = new Binding("ListChildNotActive.Count"),
                Value = "0"
            };
            pendingAlertTrigger.Setters.Add(new Setter { Property = VisualElement.IsVisibleProperty, Value = false });
            pendingAlert.Triggers.Add(pendingAlertTrigger);

            var alertImage = new CachedImage
            {
                Source = "alertAttention.png",
                HorizontalOptions = LayoutOptions.Center
            };
            Grid.SetRow(alertImage, 0);
            pendingAlert.Children.Add(alertImage);

            var alertLabel = new Label
            {
                Text = "Veillez activer le profil de votre enfant en attente !",
                HorizontalTextAlignment = TextAlignment.Center,
                FontSize = Device.GetNamedSize(NamedSize.Caption, typeof(Label)),
                TextColor = Color.OrangeRed,
                Margin = new Thickness(0, 0, 0, 20)
            };
            Grid.SetRow(alertLabel, 1);
            pendingAlert.Children.Add(alertLabel);

            childrenGrid.Children.Add(pendingAlert);
            childrenScroll.Content = childrenGrid;
            refreshView.Content = childrenScroll;
            childrenArea.Children.Add(refreshView);
            rootGrid.Children.Add(childrenArea);

            // Shadows around the pending children list
            var topShadow = new Shadows
            {
                HeightRequest = 20,
                VerticalOptions = LayoutOptions.Start,
                Shades = new List<Shade>
                {
                    new Shade { Opacity = 0.9, Offset = new Point(0, -10), Color = Color.White }
                }.AsReadOnly(),
                Content = new BoxView
                {
                    HeightRequest = 5,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    BackgroundColor = Color.Transparent
                }
            };
            Grid.SetRow(topShadow, 1);
            topShadow.SetBinding(VisualElement.IsVisibleProperty, new Binding("HasChildren"));
            rootGrid.Children.Add(topShadow);

            var bottomShadow = new Shadows
            {
                HeightRequest = 20,
                VerticalOptions = LayoutOptions.End,
                Shades = new List<Shade>
                {
                    new Shade { Opacity = 0.9, Offset = new Point(0, 0), Color = Color.White }
                }.AsReadOnly(),
                Content = new BoxView
                {
                    HeightRequest = 1,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    BackgroundColor = Color.Transparent
                }
            };
            Grid.SetRow(bottomShadow, 1);
            bottomShadow.SetBinding(VisualElement.IsVisibleProperty, new Binding("HasChildren"));
            rootGrid.Children.Add(bottomShadow);

            // Pending children
            var pendingChildrenArea = new Grid { Margin = new Thickness(0, 0, 0, 20) };
            Grid.SetRow(pendingChildrenArea, 2);
            var pendingChildrenTrigger = new DataTrigger(typeof(Grid))
            {
                Binding = new Binding("ListChildNotActive.Count"),
                Value = "0"
            };
            pendingChildrenTrigger.Setters.Add(new Setter { Property = VisualElement.IsVisibleProperty, Value = false });
            pendingChildrenArea.Triggers.Add(pendingChildrenTrigger);

            var pendingChildrenView = new CollectionView
            {
                HeightRequest = 140,
                ItemsLayout = new GridItemsLayout(ItemsLayoutOrientation.Horizontal) { HorizontalItemSpacing = 10 },
                ItemTemplate = LoadPendingChildTemplate()
            };
            pendingChildrenView.SetBinding(ItemsView.ItemsSourceProperty, new Binding("ListChildNotActive"));
            pendingChildrenArea.Children.Add(pendingChildrenView);
            rootGrid.Children.Add(pendingChildrenArea);

            // Empty state
            var emptyScroll = new ScrollView { VerticalScrollBarVisibility = ScrollBarVisibility.Never };
            Grid.SetRow(emptyScroll, 1);
            Grid.SetRowSpan(emptyScroll, 2);
            emptyScroll.SetBinding(VisualElement.IsVisibleProperty, new Binding("HasChildren", converter: inverter));

            var emptyGrid = new Grid
            {
                RowDefinitions = { AutoRow(), AutoRow(), AutoRow() }
            };

            var emptyImage = new SvgCachedImage { Source = "landingParentVide.svg" };
            Grid.SetRow(emptyImage, 0);
            emptyGrid.Children.Add(emptyImage);

            var emptyLabel = new Label
            {
                Text = "Votre premier pas vers la citoyenneté numérique",
                TextColor = Color.FromHex("#6C6C6C"),
                FontFamily = "RobotoR",
                FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Start
            };
            Grid.SetRow(emptyLabel, 1);
            emptyGrid.Children.Add(emptyLabel);

            var addChildArea = new Grid
            {
                VerticalOptions = LayoutOptions.EndAndExpand,
                Margin = new Thickness(30, 0, 30, 10)
            };
            Grid.SetRow(addChildArea, 2);

            var addChildShadow = new Shadows
            {
                CornerRadius = 30,
                Shades = new List<Shade>
                {
                    new Shade { Offset = new Point(0, 10), Opacity = 0.2, Color = Color.FromHex("#009BFE") }
                }.AsReadOnly()
            };

            var addChildButton = new Button
            {
                Text = "Ajouter premier enfant",
                CornerRadius = 30,
                BorderWidth = 2,
                BorderColor = Color.FromHex("#00ACFF"),
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Margin = new Thickness(30)
            };
            addChildButton.SetBinding(Button.CommandProperty, new Binding("RightMenuCommand"));
            addChildButton.FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Button));
            addChildButton.FontFamily = "RobotoR";
            addChildButton.TextColor = Color.FromHex("#009BFE");
            addChildButton.BackgroundColor = Color.White;
            addChildButton.TextTransform = TextTransform.None;

            addChildShadow.Content = addChildButton;
            addChildArea.Children.Add(addChildShadow);
            emptyGrid.Children.Add(addChildArea);
            emptyScroll.Content = emptyGrid;
            rootGrid.Children.Add(emptyScroll);

            Content = rootGrid;
        }

        private static object LookupResource(string key)
        {
            // Reads only application-wide resources, not the page's own.
            return Application.Current.Resources[key];
        }

        private static RowDefinition AutoRow()
        {
            return new RowDefinition { Height = GridLength.Auto };
        }

        private static RowDefinition StarRow()
        {
            return new RowDefinition { Height = GridLength.Star };
        }
    }
}
