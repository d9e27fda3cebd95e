/*
 * Backs a generic popup. The constructor copies a title, a text, a single-button flag and three
 * commands from a PopupLoaded object into bindable properties. PopupLoaded is the plain carrier
 * that callers fill before creating the popup.
 */
using System;
using DalroTia.Utils;
using System.Windows.Input;
using Xamarin.Forms;

namespace DalroTia.ViewModels
{
    public class PhotoPopUpViewModel : BaseViewModel
    {

        private string popupTitle;
        private string popupText;
        /// <summary>
        /// This flag is passed through unchanged from PopupLoaded.val and raises a change
        /// notification like the other properties.
        /// </summary>
        private bool isSingleButton;
        private ICommand confirmPressedCommand;
        private ICommand cancelPressedCommand;
        private ICommand okPressedCommand;

        public string PopupTitle
        {
            get => popupTitle;
            set
            {
                popupTitle = value;
                OnPropertyChanged(nameof(PopupTitle));
            }
        }

        public string PopupText
        {
            get => popupText;
            set
            {
                popupText = value;
                OnPropertyChanged(nameof(PopupText));
            }
        }

        public bool IsSingleButton
        {
            get => isSingleButton;
            set
            {
                isSingleButton = value;
                OnPropertyChanged(nameof(IsSingleButton));
            }
        }

        /// <summary>
        /// The three command properties have setters that notify, so a caller can replace a command
        /// after construction and bound controls will pick it up.
        /// </summary>
        public ICommand ConfirmPressedCommand
        {
            get => confirmPressedCommand;
            set
            {
                confirmPressedCommand = value;
                OnPropertyChanged(nameof(ConfirmPressedCommand));
            }
        }

        public ICommand CancelPressedCommand
        {
            get => cancelPressedCommand;
            set
            {
                cancelPressedCommand = value;
                OnPropertyChanged(nameof(CancelPressedCommand));
            }
        }

        public ICommand OkPressedCommand
        {
            get => okPressedCommand;
            set
            {
                okPressedCommand = value;
                OnPropertyChanged(nameof(OkPressedCommand));
            }
        }

        /// <summary>
        /// val must not be null, because its members are read directly. The catch rethrows, so any
        /// exception still escapes the constructor.
        /// </summary>
        public PhotoPopUpViewModel(PopupLoaded val)
        {
            try
            {
                PopupTitle = val.Title;
                PopupText = val.Text;
                IsSingleButton = val.IsSingleButton;
                ConfirmPressedCommand = val.ConfirmCommand;
                CancelPressedCommand = val.CancelCommand;
                OkPressedCommand = val.OkCommand;
            }
            catch (Exception ex)
            {
                throw;
            }
        }


    }

    /// <summary>
    /// Any of the three commands may be left unset, in which case the matching property on the view
    /// model stays null.
    /// </summary>
    public class PopupLoaded
    {
        public string Title { get; set; }
        public string Text { get; set; }
        public bool IsSingleButton { get; set; }
        public ICommand ConfirmCommand { get; set; }
        public ICommand CancelCommand { get; set; }
        public ICommand OkCommand { get; set; }
    }
}
