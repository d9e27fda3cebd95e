/*
 * Builds the add-child form page entirely in code and binds it to a view model taken from
 * application resources. The constructor calls InitializeComponent, which sets the header
 * template, background and binding context. It then lays out a profile photo picker followed by a
 * scrolling form for name, age, course of study, school year and gender, with a shadowed Continue
 * button at the bottom. Static helpers build the repeated pieces: section grids, titles, entries,
 * error labels and gender cards. Each section uses a title row, an input row and an error row, and
 * every binding path is resolved against the view model.
 */
using System;
using System.Linq;
using FFImageLoading.Svg.Forms;
using ImageCircle.Forms.Plugin.Abstractions;
using Sharpnado.Shades;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DalroTia.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PAddChildPage : ContentPage
    {
        public PAddChildPage()
        {
            // Builds the whole visual tree and sets Content, so the page shows nothing until this
            // call returns.
            InitializeComponent();
        }

        /// <summary>
        /// Needs PancakeParentHeader, ParentModelLocator and inverter in the application resources,
        /// and a missing key or a wrong type throws here. The binding context is set first, so the
        /// later bindings, which give only a path, resolve against the view model through the
        /// inherited context.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = Application.Current.Resources;

            ControlTemplate = (ControlTemplate)resources["PancakeParentHeader"];
            SetBinding(BindingContextProperty, new Binding("PAddChildViewModel", source: resources["ParentModelLocator"]));
            BackgroundColor = Color.FromHex("#F7FDFF");
            NavigationPage.SetHasNavigationBar(this, false);

            var inverter = (IValueConverter)resources["inverter"];

            var rootGrid = new Grid
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                RowSpacing = 25,
                Margin = new Thickness(0),
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Star }
                }
            };

            // Profile photo
            var photoGrid = new Grid
            {
                RowSpacing = 10,
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto }
                }
            };
            Grid.SetRow(photoGrid, 0);
            photoGrid.Children.Add(CreateTitleLabel("Photo de profil"));

            var avatarGrid = new Grid
            {
                Margin = new Thickness(20, 0, 0, 0),
                ColumnDefinitions = { new ColumnDefinition { Width = GridLength.Auto } }
            };
            Grid.SetRow(avatarGrid, 1);

            var avatarsView = new CollectionView
            {
                Margin = new Thickness(90, 0, 0, 0),
                VerticalOptions = LayoutOptions.Center,
                SelectionMode = SelectionMode.Single,
                HeightRequest = 77,
                ItemsLayout = new GridItemsLayout(ItemsLayoutOrientation.Horizontal) { HorizontalItemSpacing = 20 }
            };
            avatarsView.SetBinding(ItemsView.ItemsSourceProperty, "AvatarsList");
            avatarsView.SetBinding(SelectableItemsView.SelectedItemProperty, "AvatarSelected");
            Grid.SetColumn(avatarsView, 0);
            avatarsView.ItemTemplate = PEditChildPage.CreateImageItemTemplate();
            avatarGrid.Children.Add(avatarsView);

            var avatarFrame = new Frame
            {
                HeightRequest = 75,
                WidthRequest = 75,
                CornerRadius = 75,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Padding = new Thickness(0),
                IsClippedToBounds = true
            };
            Grid.SetColumn(avatarFrame, 0);

            var avatarFrameGrid = new Grid
            {
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Star },
                    new RowDefinition { Height = GridLength.Star },
                    new RowDefinition { Height = GridLength.Star }
                }
            };

            var avatarImage = new CircleImage
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Aspect = Aspect.Fill
            };
            avatarImage.SetBinding(Image.SourceProperty, "ImagePath");
            Grid.SetRowSpan(avatarImage, 3);
            avatarFrameGrid.Children.Add(avatarImage);

            var chosenLabel = new Label
            {
                Text = "Choisie",
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                FontAttributes = FontAttributes.Bold,
                HorizontalOptions = LayoutOptions.Fill,
                TextColor = Color.White,
                BackgroundColor = Color.FromHex("#AA009CFE")
            };
            chosenLabel.SetBinding(VisualElement.IsVisibleProperty, "VisiUpdatePhoto");
            chosenLabel.FontSize = Device.GetNamedSize(NamedSize.Micro, chosenLabel);
            Grid.SetRow(chosenLabel, 2);
            avatarFrameGrid.Children.Add(chosenLabel);

            avatarFrame.Content = avatarFrameGrid;
            avatarGrid.Children.Add(avatarFrame);
            photoGrid.Children.Add(avatarGrid);

            photoGrid.Children.Add(CreateErrorLabel("Merci de choisir une photo", "IsValidImage", inverter));
            rootGrid.Children.Add(photoGrid);

            // Form
            var scrollView = new ScrollView { Margin = new Thickness(0, 0, 0, 60) };
            Grid.SetRow(scrollView, 1);

            var formGrid = new Grid
            {
                RowSpacing = 20,
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto }
                }
            };

            // Name
            var nameGrid = CreateSectionGrid(0);
            nameGrid.Children.Add(CreateTitleLabel("Comment s'appelle votre enfant?"));
            nameGrid.Children.Add(CreateEntry("FullNameChild", "Prénom", "nameAdd.png"));
            nameGrid.Children.Add(CreateErrorLabel("Merci d'insérer le prénom", "IsValidFullName", inverter));
            formGrid.Children.Add(nameGrid);

            // Age
            var ageGrid = CreateSectionGrid(1);
            ageGrid.Children.Add(CreateTitleLabel("Quel est son âge?"));
            var ageEntry = CreateEntry("AgeSelected", "Son âge", "ageAdd.png");
            ageEntry.Keyboard = Keyboard.Numeric;
            ageGrid.Children.Add(ageEntry);
            ageGrid.Children.Add(CreateErrorLabel("Merci de choisir un âge valide", "IsValidAge", inverter));
            formGrid.Children.Add(ageGrid);

            // Course of study
            var cursusGrid = CreateSectionGrid(2);
            cursusGrid.Children.Add(CreateTitleLabel("Son Cursus?"));

            var cursusView = new CollectionView
            {
                VerticalOptions = LayoutOptions.Center,
                SelectionMode = SelectionMode.Single,
                Margin = new Thickness(20, 0, 0, 0),
                HeightRequest = 77,
                ItemsLayout = new GridItemsLayout(ItemsLayoutOrientation.Horizontal) { HorizontalItemSpacing = 10 }
            };
            Grid.SetRow(cursusView, 1);
            cursusView.SetBinding(ItemsView.ItemsSourceProperty, "CursusList");
            cursusView.SetBinding(SelectableItemsView.SelectedItemProperty, "CursusSelected");
            cursusView.ItemTemplate = PEditChildPage.CreateCursusItemTemplate();
            cursusGrid.Children.Add(cursusView);

            cursusGrid.Children.Add(CreateErrorLabel("Merci de sélectionner le cursus", "IsValidCursus", inverter));
            formGrid.Children.Add(cursusGrid);

            // School year
            var schoolYearGrid = CreateSectionGrid(3);
            schoolYearGrid.Children.Add(CreateTitleLabel("Année scolaire"));

            var schoolYearHintLabel = new Label
            {
                Text = "Sélectionner son Cursus",
                VerticalTextAlignment = TextAlignment.Center,
                Margin = new Thickness(20, 0, 0, 0),
                TextColor = Color.LightGray
            };
            Grid.SetRow(schoolYearHintLabel, 1);
            schoolYearHintLabel.SetBinding(VisualElement.IsVisibleProperty, "SchoolYearLabelVisisbility");
            schoolYearGrid.Children.Add(schoolYearHintLabel);

            var schoolYearsView = new CollectionView
            {
                SelectionMode = SelectionMode.Single,
                Margin = new Thickness(20, 0, 0, 0),
                HeightRequest = 77,
                ItemsLayout = new GridItemsLayout(ItemsLayoutOrientation.Horizontal) { HorizontalItemSpacing = 10 }
            };
            Grid.SetRow(schoolYearsView, 1);
            schoolYearsView.SetBinding(ItemsView.ItemsSourceProperty, "SchoolYearsList");
            schoolYearsView.SetBinding(VisualElement.IsVisibleProperty, "SchoolYearListVisisbility");
            schoolYearsView.SetBinding(SelectableItemsView.SelectedItemProperty, "SchoolYearSelected");
            schoolYearsView.ItemTemplate = PEditChildPage.CreateSchoolYearItemTemplate();
            schoolYearGrid.Children.Add(schoolYearsView);

            schoolYearGrid.Children.Add(CreateErrorLabel("Merci de choisir l'année scolaire", "IsValidSchoolYear", inverter));
            formGrid.Children.Add(schoolYearGrid);

            // Gender
            var genderGrid = CreateSectionGrid(4);
            genderGrid.Margin = new Thickness(0, 0, 0, 20);
            genderGrid.Children.Add(CreateTitleLabel("Votre enfant est"));

            var genderChoiceGrid = new Grid
            {
                Margin = new Thickness(20, 0, 20, 0),
                ColumnSpacing = 10,
                HeightRequest = 120,
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Star }
                }
            };
            Grid.SetRow(genderChoiceGrid, 1);
            genderChoiceGrid.Children.Add(CreateGenderFrame(0, "BackgroundBoy", "BoyGender", "boyKid.svg", "Le Champion !", "IsBoy"));
            genderChoiceGrid.Children.Add(CreateGenderFrame(1, "BackgroundGirl", "GirlGender", "girlKid.svg", "La championne !", "IsGirl"));
            genderGrid.Children.Add(genderChoiceGrid);

            genderGrid.Children.Add(CreateErrorLabel("Merci d'indiquer le sexe", "IsValidGendre", inverter));
            formGrid.Children.Add(genderGrid);

            scrollView.Content = formGrid;
            rootGrid.Children.Add(scrollView);

            // Continue button
            var shadows = new Shadows
            {
                VerticalOptions = LayoutOptions.End,
                Shades = new[]
                {
                    new Shade
                    {
                        Opacity = 0.9,
                        Offset = new Point(0, -20),
                        Color = Color.White
                    }
                }
            };
            Grid.SetRow(shadows, 1);

            var buttonGrid = new Grid { VerticalOptions = LayoutOptions.EndAndExpand };

            var continueButton = new Button
            {
                Margin = new Thickness(30, 0, 30, 10),
                Text = "Continuer",
                CornerRadius = 30,
                BorderWidth = 2,
                BorderColor = Color.FromHex("#00ACFF"),
                VerticalOptions = LayoutOptions.EndAndExpand,
                FontFamily = "RobotoR",
                TextColor = Color.FromHex("#009BFE"),
                BackgroundColor = Color.White,
                TextTransform = TextTransform.None
            };
            continueButton.FontSize = Device.GetNamedSize(NamedSize.Medium, continueButton);
            continueButton.SetBinding(Button.CommandProperty, "AddChild");
            buttonGrid.Children.Add(continueButton);

            shadows.Content = buttonGrid;
            rootGrid.Children.Add(shadows);

            Content = rootGrid;
        }

        /// <summary>
        /// Provides three auto-height rows to match the other helpers: the title goes in row 0, the
        /// input in row 1 and the error in row 2.
        /// </summary>
        private static Grid CreateSectionGrid(int row)
        {
            var grid = new Grid
            {
                RowSpacing = 10,
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto }
                }
            };
            Grid.SetRow(grid, row);
            return grid;
        }

        private static Label CreateTitleLabel(string text)
        {
            var label = new Label
            {
                Text = text,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Start,
                FontFamily = "RobotoM",
                TextColor = Color.Black,
                Margin = new Thickness(40, 0, 0, 0)
            };
            label.FontSize = Device.GetNamedSize(NamedSize.Subtitle, label);
            Grid.SetRow(label, 0);
            return label;
        }

        private static Label CreateErrorLabel(string text, string validityPath, IValueConverter inverter)
        {
            var label = new Label
            {
                Text = text,
                TextColor = Color.Red,
                Margin = new Thickness(40, 0, 0, 0)
            };
            label.FontSize = Device.GetNamedSize(NamedSize.Micro, label);
            // Visibility comes from the validity flag passed through the inverter converter from
            // resources, rather than being set directly.
            label.SetBinding(VisualElement.IsVisibleProperty, new Binding(validityPath, converter: inverter));
            Grid.SetRow(label, 2);
            return label;
        }

        private static CustomEntry CreateEntry(string textPath, string placeholder, string image)
        {
            var entry = new CustomEntry
            {
                Margin = new Thickness(20, 0, 20, 0),
                Placeholder = placeholder,
                PlaceholderColor = Color.FromHex("#6C6C6C"),
                HeightRequest = 50
            };
            // Sets the entry's own bindable properties through SetValue. The icon is given by file
            // name and drawn at 15 by 15.
            entry.SetValue(CustomEntry.LineColorProperty, Color.FromHex("#D6F2FF"));
            entry.SetValue(CustomEntry.PlaceholderBackgroundColorProperty, Color.White);
            entry.SetValue(CustomEntry.ImageHeightProperty, 15);
            entry.SetValue(CustomEntry.ImageWidthProperty, 15);
            entry.SetValue(CustomEntry.ImageProperty, image);
            // Entry.Text binds two-way by default, so typing writes straight back to the view
            // model path.
            entry.SetBinding(Entry.TextProperty, textPath);
            entry.FontSize = Device.GetNamedSize(NamedSize.Small, entry);
            Grid.SetRow(entry, 1);
            return entry;
        }

        /// <summary>
        /// Builds one gender card. Its border colour is bound to borderColorPath, a tap runs the
        /// command at commandPath, and the caption shows only while visibilityPath is true. The two
        /// calls, with columns 0 and 1, fill the two star-width columns.
        /// </summary>
        private static Frame CreateGenderFrame(int column, string borderColorPath, string commandPath, string image, string text, string visibilityPath)
        {
            var frame = new Frame
            {
                CornerRadius = 6,
                HasShadow = false
            };
            Grid.SetColumn(frame, column);
            frame.SetBinding(Frame.BorderColorProperty, borderColorPath);

            var tap = new TapGestureRecognizer();
            tap.SetBinding(TapGestureRecognizer.CommandProperty, commandPath);
            frame.GestureRecognizers.Add(tap);

            var grid = new Grid
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto }
                }
            };

            // The SVG image is loaded from a file name and fixed at 60 high.
            var picture = new SvgCachedImage
            {
                Source = ImageSource.FromFile(image),
                VerticalOptions = LayoutOptions.Center,
                HeightRequest = 60
            };
            Grid.SetRow(picture, 0);
            grid.Children.Add(picture);

            var label = new Label
            {
                Text = text,
                TextColor = Color.FromHex("#009BFE"),
                HorizontalTextAlignment = TextAlignment.Center,
                FontFamily = "RobotoL",
                VerticalOptions = LayoutOptions.Center
            };
            label.FontSize = Device.GetNamedSize(NamedSize.Caption, label);
            label.SetBinding(VisualElement.IsVisibleProperty, visibilityPath);
            Grid.SetRow(label, 1);
            grid.Children.Add(label);

            frame.Content = grid;
            return frame;
        }
    }
}
