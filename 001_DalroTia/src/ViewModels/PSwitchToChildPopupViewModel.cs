/*
 * Shows the current parent's children in a popup and switches the app to the chosen child. The
 * constructor copies StaticList.ParentChildren into a bindable collection and stores the parent's
 * first name with a trailing comma. Selecting a child closes the popup, saves that child in
 * StaticList and Settings, then resets navigation to the child home page or to the permission
 * page.
 */
using System.Collections.ObjectModel;
using System.Windows.Input;
using DalroTia.Models;
using DalroTia.Utils;
using Rg.Plugins.Popup.Extensions;
using Settings = DalroTia.Utils.Settings;
using Xamarin.Forms;
using DalroTia.Views;
using DalroTia.Interfaces;

namespace DalroTia.ViewModels
{
	public class PSwitchToChildPopupViewModel : BaseViewModel
	{
		private string parentName;
		private ObservableCollection<ChildParent> listChilden;

		public PSwitchToChildPopupViewModel()
		{
			ListChildren = new ObservableCollection<ChildParent>(StaticList.ParentChildren);
			ParentName = StaticList.CurrentParent.FirstName + ",";
		
		}

		public ICommand SelectChildCommand { get => new Command<ChildParent>(SelectChildAsync); }

		private async void SelectChildAsync(ChildParent obj)
		{
			await App.Current.MainPage.Navigation.PopPopupAsync();
			StaticList.ChildItemClicked = obj;
			// ChildItemClicked is replaced even when Id is 0, but that case leaves the popup
			// closed without navigating anywhere.
			if (StaticList.ChildItemClicked.Id != 0)
			{
				StaticList.NavigateFromResult = false;
				Settings._childIdKey = StaticList.ChildItemClicked.Id;
				// The permission check picks the new root page: CHomeMainPage when it passes,
				// PermissionStartPage when it fails.
				if(DependencyService.Get<IBlockApplications>().CheckAllPermessions())
				{
					await App.NavigateToRootWithLoading(new CHomeMainPage());
				}
				else
				{
					await App.NavigateToRootWithLoading(new PermissionStartPage());
				}
			}		
		}

		public string ParentName
		{
			get => parentName;
			set
			{
				parentName = value;
				OnPropertyChanged(nameof(ParentName));
			}
		}

		public ObservableCollection<ChildParent> ListChildren
		{
			get => listChilden;
			set
			{
				listChilden = value;
				OnPropertyChanged(nameof(ListChildren));
			}
		}
	}
}
