/*
 * Shows an error popup page whose close handler dismisses it along with any other open popups.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Services;
namespace DalroTia.Views.PopUpAnimation
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ErrorPopup : Rg.Plugins.Popup.Pages.PopupPage
	{
		public ErrorPopup()
		{
			InitializeComponent();
		}

		public  async void ClosePopup(object sender, EventArgs e)
		{
			// Pops every popup on the stack, not only this one; true animates the removal.
			await PopupNavigation.Instance.PopAllAsync(true);
		}
	}
}
