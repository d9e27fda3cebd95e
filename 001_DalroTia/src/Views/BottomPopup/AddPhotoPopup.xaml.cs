namespace DalroTia.Views.BottomPopup
{
    #region USINGS

    using Rg.Plugins.Popup.Extensions;
    using System;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    #endregion

    /// <summary>
    /// Add photo popup.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddPhotoPopup : Rg.Plugins.Popup.Pages.PopupPage
    {
        #region CONSTRUCTORS

        /// <summary>
        /// Initializes a new <see cref="T:DalroTia.Views.BottomPopup.AddPhotoPopup"/> instance.
        /// </summary>
        public AddPhotoPopup()
        {
            // No BindingContext is set here, so the title and both choices stay empty until the
            // caller assigns a view model.
            InitializeComponent();
        }

        #endregion

        #region PRIVATE METHODS

        /// <summary>
        /// Tapped the specified event.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Event.</param>
        private async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            // Only the handle tap closes the sheet here; the camera and gallery choices run view
            // model commands and do not pop it.
            await Navigation.PopPopupAsync();
        }
        #endregion
    }
}
