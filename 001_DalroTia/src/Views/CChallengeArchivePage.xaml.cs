/*
 * A reusable content view whose layout is defined in its build-time-compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.PancakeView;
using Xamarin.Forms.Xaml;

namespace DalroTia.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class CChallengeArchivePage : ContentView
	{
		public CChallengeArchivePage()
		{
            // Builds the XAML-declared children; without this call the view stays empty.
            InitializeComponent();
		}
	}
}
