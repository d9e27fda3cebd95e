/*
 * Code-behind for a content view whose layout comes from XAML compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Microcharts;
using SkiaSharp;
using Size = Xamarin.Forms.Size;
using SkiaSharp.Views.Forms;
using DalroTia.Models;
using Xamarin.CommunityToolkit.Extensions;

namespace DalroTia.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ReportEducationView : ContentView
    {
        public ReportEducationView()
        {
            // Builds the elements declared in the XAML; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
