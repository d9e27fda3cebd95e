/*
 * Code-behind for a Xamarin.Forms page whose XAML is compiled at build time.
 */
using DalroTia.Services;
using DalroTia.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Web;

namespace DalroTia.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class PAccountPage : ContentPage
	{
		public PAccountPage()
		{
			// Builds the XAML layout; named controls are unset before this runs.
			InitializeComponent();
		}
	}
}
