// Stand-in for Xamarin.CommunityToolkit: the Expander the time and program pages use; a tap on its header toggles the content built from ContentTemplate.
using Xamarin.Forms;

[assembly: XmlnsDefinition("http://xamarin.com/schemas/2020/toolkit", "Xamarin.CommunityToolkit.UI.Views")]

namespace Xamarin.CommunityToolkit.UI.Views
{
    public class Expander : ContentView
    {
        public static readonly BindableProperty HeaderProperty =
            BindableProperty.Create(nameof(Header), typeof(View), typeof(Expander), propertyChanged: OnHeaderChanged);

        public static readonly BindableProperty ContentTemplateProperty =
            BindableProperty.Create(nameof(ContentTemplate), typeof(DataTemplate), typeof(Expander), propertyChanged: (b, o, n) => ((Expander)b).Build());

        public static readonly BindableProperty IsExpandedProperty =
            BindableProperty.Create(nameof(IsExpanded), typeof(bool), typeof(Expander), false, BindingMode.TwoWay, propertyChanged: (b, o, n) => ((Expander)b).Build());

        private readonly StackLayout layout = new StackLayout { Spacing = 0 };

        public Expander()
        {
            Content = layout;
        }

        public View Header
        {
            get => (View)GetValue(HeaderProperty);
            set => SetValue(HeaderProperty, value);
        }

        public DataTemplate ContentTemplate
        {
            get => (DataTemplate)GetValue(ContentTemplateProperty);
            set => SetValue(ContentTemplateProperty, value);
        }

        public bool IsExpanded
        {
            get => (bool)GetValue(IsExpandedProperty);
            set => SetValue(IsExpandedProperty, value);
        }

        /// <summary>
        /// These four are kept only: this stub expands and collapses at once, where the toolkit
        /// animates.
        /// </summary>
        public Easing ExpandAnimationEasing { get; set; }

        public Easing CollapseAnimationEasing { get; set; }

        public uint ExpandAnimationLength { get; set; }

        public uint CollapseAnimationLength { get; set; }

        private static void OnHeaderChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var expander = (Expander)bindable;
            if (newValue is View header)
            {
                header.GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(() => expander.IsExpanded = !expander.IsExpanded) });
            }
            expander.Build();
        }

        // Header first, then (when expanded) a fresh view from ContentTemplate, which inherits the BindingContext.
        private void Build()
        {
            layout.Children.Clear();
            if (Header != null)
                layout.Children.Add(Header);
            if (IsExpanded && ContentTemplate?.CreateContent() is View content)
                layout.Children.Add(content);
        }
    }
}
