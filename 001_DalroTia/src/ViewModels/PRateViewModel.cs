/*
 * Backs the rating screen. A slider value of 1 to 5 picks a label, an accent colour, a background
 * colour and an image. A separate command opens the store listing in an external browser.
 * DragSlider reads RateValue rather than its own argument, so the slider's binding must update
 * RateValue before the command runs.
 */
using DalroTia.Utils;
using System;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace DalroTia.ViewModels
{
    public class PRateViewModel : BaseViewModel
    {
        /// <summary>
        /// These starting values equal case 5 of DragSlider, so the screen looks consistent before
        /// the slider moves. Changing one means changing the other to keep them in step.
        /// </summary>
        double rateValue = 5;
        string rateLabel = "Très bonne";
        string rateBackgroundColor = "#80ff8400";
        string rateColor = "#ff8400";
        string ratePhoto = "amazing.png";
        public ICommand LeftMenuCommand => new Command(ReturnAsync);

        private async void ReturnAsync(object obj)
        {
            await Application.Current.MainPage.Navigation.PopAsync();
        }

        public ICommand GoToPlayStoreCommand => new Command(OpenPlayStore);

        private async void OpenPlayStore(object obj)
        {
            // Only Android opens the listing; on other platforms the command does nothing.
            if (Device.RuntimePlatform == "Android")
                await Browser.OpenAsync("https://play.google.com/store/apps/details?id=com.galletec", BrowserLaunchMode.External);
        }

        public ICommand DragSliderCommand => new Command(DragSlider);

        void DragSlider(object obj)
        {
            // RateValue is a double matched against whole-number constants, so only the exact
            // values 1 to 5 change the look. A value such as 2.5 falls to default, and the
            // previous label, colours and image stay.
            switch (RateValue)
            {
                case 1:
                    RateLabel = "Horrible";
                    RateColor = "#fc3838";
                    RatePhoto = "hideous.png";
                    // Each background colour is the accent colour with an 80 alpha prefix in
                    // #AARRGGBB form, which makes it a half-transparent version of the accent.
                    RateBackgroundColor = "#80fc3838";
                    break;

                case 2:
                    RateLabel = "Médiocre";
                    RateColor = "#ffcc00";
                    RatePhoto = "good.png";
                    RateBackgroundColor = "#80ffcc00";
                    break;

                case 3:
                    RateLabel = "Moyenne";
                    RateColor = "#009dfe";
                    RatePhoto = "mah.png";
                    RateBackgroundColor = "#80009dfe";
                    break;

                case 4:
                    RateLabel = "Prometteuse";
                    RateColor = "#7dd321";
                    RatePhoto = "great.png";
                    RateBackgroundColor = "#807dd321";
                    break;
                case 5:
                    RateLabel = "Très bonne";
                    RateColor = "#ff8400";
                    RatePhoto = "amazing.png";
                    RateBackgroundColor = "#80ff8400";
                    break;

                default:
                    break;
            }
        }

        public double RateValue
        {
            get { return rateValue; }
            set
            {
                rateValue = value;
                OnPropertyChanged("RateValue");
            }
        }

        public string RateLabel
        {
            get { return rateLabel; }
            set
            {
                rateLabel = value;
                OnPropertyChanged("RateLabel");
            }
        }

        public string RateBackgroundColor
        {
            get { return rateBackgroundColor; }
            set
            {
                rateBackgroundColor = value;
                OnPropertyChanged("RateBackgroundColor");
            }
        }

        public string RateColor
        {
            get { return rateColor; }
            set
            {
                rateColor = value;
                OnPropertyChanged("RateColor");
            }
        }

        public string RatePhoto
        {
            get { return ratePhoto; }
            set
            {
                ratePhoto = value;
                OnPropertyChanged("RatePhoto");
            }
        }

        public PRateViewModel()
        {
            HeaderTitle = "Évaluez-nous";
            IsVisibleIconMenuLeft = true;
            IconMenuLeft = "returnArrow.png";
        }
    }
}
