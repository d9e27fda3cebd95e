// Stand-in for Sharpnado.Presentation.Forms: the tab strip and view switcher of the login/registration page, sharing a selected index.
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using Xamarin.Forms;

[assembly: XmlnsDefinition("http://sharpnado.com", "Sharpnado.Presentation.Forms.CustomViews.Tabs")]

namespace Sharpnado.Presentation.Forms.CustomViews.Tabs
{
    public enum TabType
    {
        Fixed,
    }

    // Lays its tabs side by side; a tap on a tab selects its index.
    public class TabHostView : StackLayout
    {
        public static readonly BindableProperty SelectedIndexProperty =
            BindableProperty.Create(nameof(SelectedIndex), typeof(int), typeof(TabHostView), 0, BindingMode.TwoWay);

        public TabHostView()
        {
            Orientation = StackOrientation.Horizontal;
            Tabs.CollectionChanged += OnTabsChanged;
        }

        public ObservableCollection<TabItem> Tabs { get; } = new ObservableCollection<TabItem>();

        public int SelectedIndex
        {
            get => (int)GetValue(SelectedIndexProperty);
            set => SetValue(SelectedIndexProperty, value);
        }

        public TabType TabType { get; set; }

        private void OnTabsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // On a removal or reset NewItems is null, so only added tabs are handled here.
            foreach (TabItem tab in e.NewItems)
            {
                tab.GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(() => SelectedIndex = Tabs.IndexOf(tab)) });
                Children.Add(tab);
            }
        }
    }

    public abstract class TabItem : ContentView
    {
    }

    public class UnderlinedTabItem : TabItem
    {
        public static readonly BindableProperty LabelProperty =
            BindableProperty.Create(nameof(Label), typeof(string), typeof(UnderlinedTabItem));

        public string Label
        {
            get => (string)GetValue(LabelProperty);
            set => SetValue(LabelProperty, value);
        }

        public double LabelSize { get; set; }

        public string FontFamily { get; set; }

        public Color SelectedTabColor { get; set; } = Color.Default;
    }

    // Shows only the child at SelectedIndex.
    public class ViewSwitcher : Grid
    {
        public static readonly BindableProperty SelectedIndexProperty =
            BindableProperty.Create(nameof(SelectedIndex), typeof(int), typeof(ViewSwitcher), 0, BindingMode.TwoWay,
                propertyChanged: (b, o, n) => ((ViewSwitcher)b).ShowSelected());

        public int SelectedIndex
        {
            get => (int)GetValue(SelectedIndexProperty);
            set => SetValue(SelectedIndexProperty, value);
        }

        /// <summary>
        /// Kept only: this stub switches views without animation.
        /// </summary>
        public bool Animate { get; set; } = true;

        protected override void OnChildAdded(Element child)
        {
            base.OnChildAdded(child);
            ShowSelected();
        }

        private void ShowSelected()
        {
            for (int i = 0; i < Children.Count; i++)
            {
                Children[i].IsVisible = i == SelectedIndex;
            }
        }
    }
}
