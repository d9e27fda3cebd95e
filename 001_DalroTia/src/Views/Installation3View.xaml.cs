/*
 * Backs a Xamarin.Forms content view whose XAML layout is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DalroTia.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class Installation3View : ContentView
	{
		public Installation3View()
		{
			InitializeComponent();
		}
	}
}
