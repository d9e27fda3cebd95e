/*
 * Code-behind for a Xamarin.Forms view with compiled XAML layout.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace DalroTia.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class CProfileView : ContentView
	{
		public CProfileView ()
		{
			// Builds the XAML-declared elements for this view.
			InitializeComponent ();
		}
	}
}
