/*
 * Content view whose layout lives entirely in its compiled XAML markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DalroTia.Views.ContentViewsReport
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PEducationWeeklyView : ContentView
    {
        public PEducationWeeklyView()
        {
            // Builds the XAML element tree; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
