// Stand-in for Sharpnado.Shadows: a content view carrying the shades (colour, offset, opacity) and corner radius the pages set.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

[assembly: XmlnsDefinition("http://sharpnado.com", "Sharpnado.Shades")]

namespace Sharpnado.Shades
{
    /// <summary>
    /// This stub draws no shadow, while Sharpnado renders the shades around the content.
    /// </summary>
    public class Shadows : ContentView
    {
        public IEnumerable<Shade> Shades { get; set; }

        public int CornerRadius { get; set; }
    }

    public class Shade
    {
        public Color Color { get; set; } = Color.Black;

        public Point Offset { get; set; }

        public double Opacity { get; set; }
    }

    // {sh:SingleShade ...} or <sh:SingleShade .../>: a collection holding one shade.
    public class SingleShadeExtension : IMarkupExtension<ReadOnlyCollection<Shade>>
    {
        public Color Color { get; set; } = Color.Black;

        public Point Offset { get; set; }

        public double Opacity { get; set; }

        public ReadOnlyCollection<Shade> ProvideValue(System.IServiceProvider serviceProvider)
        {
            return new List<Shade> { new Shade { Color = Color, Offset = Offset, Opacity = Opacity } }.AsReadOnly();
        }

        object IMarkupExtension.ProvideValue(System.IServiceProvider serviceProvider) => ProvideValue(serviceProvider);
    }

    // <sh:ImmutableShades> listing its shades as children.
    [ContentProperty(nameof(Shades))]
    public class ImmutableShadesExtension : IMarkupExtension<ReadOnlyCollection<Shade>>
    {
        public List<Shade> Shades { get; } = new List<Shade>();

        public ReadOnlyCollection<Shade> ProvideValue(System.IServiceProvider serviceProvider) => Shades.AsReadOnly();

        object IMarkupExtension.ProvideValue(System.IServiceProvider serviceProvider) => ProvideValue(serviceProvider);
    }
}
