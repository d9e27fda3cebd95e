// Stand-in for Xam.Plugin: a list menu shown next to a view; a tap on one of its items reports that item.
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace Xam.Plugin
{
    public class PopupMenu
    {
        public IList<string> ItemsSource { get; set; }

        public event Action<string> OnItemSelected;

        public bool IsShown { get; private set; }

        public void ShowPopup(View anchor) => IsShown = true;

        // What a tap on an item of the shown list does: the menu closes and reports the item.
        public void SelectItem(string item)
        {
            IsShown = false;
            OnItemSelected?.Invoke(item);
        }
    }
}
