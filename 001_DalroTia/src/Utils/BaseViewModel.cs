/*
 * Base view model holding header, menu-icon and popup state that pages bind to, with helpers that
 * open and close popup pages. Each Show method writes the shared Popup* properties and command
 * slots, then pushes a new popup whose BindingContext is this same instance, so the popup reads
 * those values through its bindings. Every Show method funnels into NavigateToPopupPage, which
 * skips a push when a popup of the same type is already on top. Exceptions in the Show and
 * ClosePopUp helpers are caught and discarded, so callers get no failure signal.
 */
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Pages;
using System;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using Xamarin.Forms;

namespace DalroTia.Utils
{
    public class BaseViewModel : INotifyPropertyChanged
    {
        bool isBusy;
        /// <summary>
        /// Unlike the other properties here, its setter raises no PropertyChanged, so a binding
        /// sees a new value only when it re-reads the property.
        /// </summary>
        public bool IsBusy
        {
            get { return isBusy; }
            set { isBusy = value; }
        }

        private string _HeaderTitle;
        public string HeaderTitle
        {
            get { return _HeaderTitle; }
            set
            {
                _HeaderTitle = value;
                OnPropertyChanged("HeaderTitle");
            }
        }

        private string _IconMenuLeft;
        public string IconMenuLeft
        {
            get { return _IconMenuLeft; }
            set
            {
                _IconMenuLeft = value;
                OnPropertyChanged("IconMenuLeft");
            }
        }

        private string _IconMenuCenter;
        public string IconMenuCenter
        {
            get { return _IconMenuCenter; }
            set
            {
                _IconMenuCenter = value;
                OnPropertyChanged("IconMenuCenter");
            }
        }

        private string _IconMenuRight;
        public string IconMenuRight
        {
            get { return _IconMenuRight; }
            set
            {
                _IconMenuRight = value;
                OnPropertyChanged("IconMenuRight");
            }
        }

        private bool _IsVisibleIconMenuLeft;
        public bool IsVisibleIconMenuLeft
        {
            get { return _IsVisibleIconMenuLeft; }
            set
            {
                _IsVisibleIconMenuLeft = value;
                OnPropertyChanged("IsVisibleIconMenuLeft");
            }
        }

        private bool _IsVisibleIconMenuCenter;
        public bool IsVisibleIconMenuCenter
        {
            get { return _IsVisibleIconMenuCenter; }
            set
            {
                _IsVisibleIconMenuCenter = value;
                OnPropertyChanged("IsVisibleIconMenuCenter");
            }
        }

        private bool _IsVisibleIconMenuRight;
        public bool IsVisibleIconMenuRight
        {
            get { return _IsVisibleIconMenuRight; }
            set
            {
                _IsVisibleIconMenuRight = value;
                OnPropertyChanged("IsVisibleIconMenuRight");
            }
        }

        private bool cannotGoBack;
        public bool CannotGoBack
        {
            get { return cannotGoBack; }
            set
            {
                cannotGoBack = value;
                OnPropertyChanged("CannotGoBack");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// With no subscribers the null-conditional makes this a no-op. Setters pass their names as
        /// literal strings, so renaming a property means updating its string too, or bindings stop
        /// refreshing.
        /// </summary>
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null) => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));

        /// <summary>
        /// Being async void, callers cannot await it and may continue before the pop finishes; any
        /// exception, including one from a null MainPage, is discarded. Use ClosePopUpAsync where
        /// ordering matters.
        /// </summary>
        public async void ClosePopUp()
        {
            try
            {
                await Application.Current.MainPage.Navigation.PopAllPopupAsync(true);
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Awaitable twin of ClosePopUp; it removes every popup on the stack, not only the last one
        /// pushed.
        /// </summary>
        public async System.Threading.Tasks.Task ClosePopUpAsync()
        {
            try
            {
                await Application.Current.MainPage.Navigation.PopAllPopupAsync(true);
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// These Popup* properties are one shared set reused by every Show method, so opening a
        /// popup overwrites what an earlier popup displayed, and a popup still open sees the change
        /// because these setters notify.
        /// </summary>
        string popupTitle;
        public string PopupTitle
        {
            get { return popupTitle; }
            set
            {
                popupTitle = value;
                OnPropertyChanged("PopupTitle");
            }
        }

        string popupName;
        public string PopupName
        {
            get { return popupName; }
            set
            {
                popupName = value;
                OnPropertyChanged("PopupName");
            }
        }

        string popupBody;
        public string PopupBody
        {
            get { return popupBody; }
            set
            {
                popupBody = value;
                OnPropertyChanged("PopupBody");
            }
        }

        string popupDescription;
        public string PopupDescription
        {
            get { return popupDescription; }
            set
            {
                popupDescription = value;
                OnPropertyChanged("PopupDescription");
            }
        }

        ImageSource popupPhoto;
        public ImageSource PopupPhoto
        {
            get { return popupPhoto; }
            set
            {
                popupPhoto = value;
                OnPropertyChanged("PopupPhoto");
            }
        }

        long popupValue;
        public long PopupValue
        {
            get { return popupValue; }
            set
            {
                popupValue = value;
                OnPropertyChanged("PopupValue");
            }
        }

        /// <summary>
        /// The command slots are auto-properties that raise no change notification, so each Show
        /// method assigns them before the popup page is constructed and bound.
        /// </summary>
        public ICommand PopupOkButton { get; set; }
        public ICommand PopupCancelButton { get; set; }

        public ICommand ConfirmButton1 { get; set; }
        public ICommand ConfirmButton2 { get; set; }

        public async System.Threading.Tasks.Task ShowPopup(string title, string text, ICommand confirmCommand)
        {
            try
            {
                PopupTitle = title;
                PopupBody = text;
                PopupOkButton = confirmCommand;
                // The page is created only after the properties are set, so its bindings read the
                // new values when it attaches to this instance.
                await NavigateToPopupPage(new Views.BottomPopup.SingleButtonPopup() { BindingContext = this });
            }
            catch (Exception)
            {
            }
        }

        public async System.Threading.Tasks.Task ShowDeletePopup(ICommand confirmCommand)
        {
            try
            {
                // Only the command is set; PopupTitle and PopupBody keep whatever a previous popup
                // left in them.
                PopupOkButton = confirmCommand;
                await NavigateToPopupPage(new Views.BottomPopup.PDeleteDrawerPopup() { BindingContext = this });
            }
            catch (Exception)
            {
            }
        }

        public async System.Threading.Tasks.Task ShowConfirmDeletePopup(string title, string text, ICommand confirmCommand)
        {
            try
            {
                PopupTitle = title;
                PopupBody = text;
                PopupOkButton = confirmCommand;
                await NavigateToPopupPage(new Views.BottomPopup.PConfirmDeleteDrawerPopup() { BindingContext = this });
            }
            catch (Exception)
            {
            }
        }

        public async System.Threading.Tasks.Task ShowPopupAddPhoto(string title, ICommand confirmCommand1, ICommand confirmCommand2)
        {
            try
            {
                PopupTitle = title;
                // Two separate commands fill ConfirmButton1 and ConfirmButton2; PopupOkButton is
                // left unchanged.
                ConfirmButton1 = confirmCommand1;
                ConfirmButton2 = confirmCommand2;
                await NavigateToPopupPage(new Views.BottomPopup.AddPhotoPopup() { BindingContext = this });
            }
            catch (Exception)
            {
            }
        }

        public async System.Threading.Tasks.Task ShowPopupValidateChallenge(string title, string body,
            string name, long value, ImageSource photo, string description, ICommand okCommand, ICommand cancelCommand)
        {
            try
            {
                PopupTitle = title;
                PopupBody = body;
                PopupName = name;
                PopupDescription = description;
                PopupPhoto = photo;
                PopupValue = value;
                PopupOkButton = okCommand;
                // This is the only Show method that assigns PopupCancelButton, and the value stays
                // after the popup closes.
                PopupCancelButton = cancelCommand;
                await NavigateToPopupPage(new Views.BottomPopup.PValidateChallengePopup() { BindingContext = this });
            }
            catch (Exception)
            {
            }
        }

        public async System.Threading.Tasks.Task ShowPopupRealizationChallenge(string title1,
            string title2, string description, ICommand confirmCommand)
        {
            try
            {
                PopupTitle = title1;
                // title2 is stored in PopupBody, so this popup reuses the same properties the
                // other popups bind to.
                PopupBody = title2;
                PopupDescription = description;
                PopupOkButton = confirmCommand;
                await NavigateToPopupPage(new Views.BottomPopup.CRealizationChallengePopup() { BindingContext = this });
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Skips the push when a popup of the same type is already on top, so a double tap cannot
        /// stack two copies. A popup of a different type is stacked above. Callers on a worker
        /// thread are marshalled to the UI thread.
        /// </summary>
        public async System.Threading.Tasks.Task NavigateToPopupPage(PopupPage page)
        {
            // Example: with a LoadingPagePopup on top, a second LoadingPagePopup request is
            // dropped, while a SingleButtonPopup is pushed above it. The stack check runs on the
            // calling thread; only the push is marshalled. The type test is exact, so a subclass
            // counts as a different type.
            if (Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack.Count == 0 ||
                Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack.Last().GetType() != page.GetType())
                await Device.InvokeOnMainThreadAsync(() => Application.Current.MainPage.Navigation.PushPopupAsync(page, true));
        }

        public async System.Threading.Tasks.Task NavigateToPageWithLoading(Page page)
        {
            // The loading popup goes up first so it is showing during the page push.
            await NavigateToPopupPage(new Views.LoadingPagePopup());

            // Same guard on the main navigation stack: if the top page already has this page's
            // type, nothing is pushed, but the loading popup is still closed.
            if (Application.Current.MainPage.Navigation.NavigationStack.Count == 0 ||
                Application.Current.MainPage.Navigation.NavigationStack.Last().GetType() != page.GetType())
                await Application.Current.MainPage.Navigation.PushAsync(page);

            // Pops all popups, not only the loading one, so any popup open before this call is
            // dismissed too.
            await ClosePopUpAsync();
        }
    }
}
