/*
 * Drives a report screen with education, behavior and credit tabs and a period picker shown as a
 * popup menu. The tab commands highlight one tab color, set the visibility flags, replace the
 * period choices in the popup, reset the period to weekly and broadcast a MessagingCenter message
 * naming the view to show. Picking a period updates LabelPeriod and StaticList.LabelChoice, then
 * uses ContentViewName, which records the active tab, to decide which message to send again. Every
 * message is sent with an empty string as its payload, so only the message name carries meaning.
 */
using DalroTia.Utils;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using Xam.Plugin;
using Xamarin.Forms;

namespace DalroTia.ViewModels
{
    public class PReportViewModel : BaseViewModel
    {
     
        //Variables
        public PopupMenu Popup;
       
        /// <summary>
        /// This plain field is written by GetInfo and the tab commands. ListChoiceItemClicked
        /// compares it with the three view names, and any other value makes a period choice update
        /// only the labels.
        /// </summary>
        public string ContentViewName;
       
        //Input properties
        public string _LabelPeriod;
        public string LabelPeriod
        {
            get => _LabelPeriod;
            set
            {
                _LabelPeriod = value;
                OnPropertyChanged(nameof(LabelPeriod));
            }
        }

        public string _ColorEducationText;
        public string ColorEducationText
        {
            get => _ColorEducationText;
            set
            {
                _ColorEducationText = value;
                OnPropertyChanged(nameof(ColorEducationText));
            }
        }

        public string _ColorBehaviourText;
        public string ColorBehaviourText
        {
            get => _ColorBehaviourText;
            set
            {
                _ColorBehaviourText = value;
                OnPropertyChanged(nameof(ColorBehaviourText));
            }
        }

        public string _ColorCreditText;
        public string ColorCreditText
        {
            get => _ColorCreditText;
            set
            {
                _ColorCreditText = value;
                OnPropertyChanged(nameof(ColorCreditText));
            }
        }

        /// <summary>
        /// Education has two panes: this flag shows the all-time pane and VisibilityEducationWeekly
        /// shows the weekly one. The period handler sets the two opposite to each other.
        /// </summary>
        public bool _VisibilityEducation;
        public bool VisibilityEducation
        {
            get => _VisibilityEducation;
            set
            {
                _VisibilityEducation = value;
                OnPropertyChanged(nameof(VisibilityEducation));
            }
        }

        public bool _VisibilityBehavior;
        public bool VisibilityBehavior
        {
            get => _VisibilityBehavior;
            set
            {
                _VisibilityBehavior = value;
                OnPropertyChanged(nameof(VisibilityBehavior));
            }
        }

        public bool _VisibilityCredit;
        public bool VisibilityCredit
        {
            get => _VisibilityCredit;
            set
            {
                _VisibilityCredit = value;
                OnPropertyChanged(nameof(VisibilityCredit));
            }
        }

        public bool _VisibilityEducationWeekly;
        public bool VisibilityEducationWeekly
        {
            get => _VisibilityEducationWeekly;
            set
            {
                _VisibilityEducationWeekly = value;
                OnPropertyChanged(nameof(VisibilityEducationWeekly));
            }
        }

        //Constructor
        public PReportViewModel()
        {
            CannotGoBack = true;
            IconMenuLeft = "ReturnArrow.png";
            // GetInfo runs on a thread-pool task, so the initial state may be set after the
            // constructor returns, and its change notices are raised off the calling thread.
            _ = Task.Run(() =>
            {
                GetInfo();
            });

            // The popup starts with the education choices, which match the default tab that
            // GetInfo selects.
            Popup = new PopupMenu()
            {
                ItemsSource = new List<string> { "All Time", "Weekly" }
            };
            // Selecting an item calls ListChoiceItemClicked with the chosen string.
            Popup.OnItemSelected += ListChoiceItemClicked;
        }

        //Methods
        public async void GetInfo()
        {
            // Sets the default state: the education tab highlighted, the weekly pane visible and
            // the period shown as weekly. Unlike EducationClick, it sends no message and leaves
            // the popup items and LabelChoice unchanged.
            LabelPeriod = "Weekly";
            ContentViewName = "EducationView";
            ColorEducationText = "#18b8ff";
            ColorBehaviourText = "#D3D3D3";
            ColorCreditText = "#D3D3D3";
            VisibilityEducation = false;
            VisibilityEducationWeekly = true;
            VisibilityBehavior = false;
            VisibilityCredit = false;
        }

        public ICommand ShowPopup_Clicked
        {
            get
            {
                // The view passes its anchor element as the command parameter. ShowPopupasync
                // casts it to View, so a parameter of any other type arrives as null.
                return new Command((x) => ShowPopupasync(x));
            }
        }

        private void ShowPopupasync(object obj)
        {
            Popup?.ShowPopup(obj as View);
        }

        void ListChoiceItemClicked(string item)
        {
            try
            {
                LabelPeriod = item;
                // LabelChoice keeps only the first letter of the choice: "All Time" gives "A",
                // "Weekly" gives "W", "Monthly" gives "M" and "Daily" gives "D". An empty string
                // would make Substring throw, and the catch below would report it.
                StaticList.LabelChoice = item.Substring(0, 1);

                // For behavior and credit the message sent does not depend on the period. The only
                // period-specific state changed for them is LabelChoice above.
                switch (item)
                {
                    case "All Time":
                        if (ContentViewName == "EducationView")
                        {
                            Xamarin.Forms.MessagingCenter.Send<string>("", "EducationAllTimeView");
                            VisibilityEducation = true;
                            VisibilityEducationWeekly = false;
                        }
                        if (ContentViewName == "BehaviorView")
                        {
                            Xamarin.Forms.MessagingCenter.Send<string>("", "BehaviorView");
                        }
                        if (ContentViewName == "CreditView")
                        {
                            Xamarin.Forms.MessagingCenter.Send<string>("", "CreditView");
                        }
                        break;
                    case "Weekly":
                        if (ContentViewName == "EducationView")
                        {
                            Xamarin.Forms.MessagingCenter.Send<string>("", "EducationWeeklyView");
                            VisibilityEducation = false;
                            VisibilityEducationWeekly = true;
                        }
                        if (ContentViewName == "BehaviorView")
                        {
                            Xamarin.Forms.MessagingCenter.Send<string>("", "BehaviorView");
                        }
                        if (ContentViewName == "CreditView")
                        {
                            Xamarin.Forms.MessagingCenter.Send<string>("", "CreditView");
                        }
                        break;
                    // Of the three popup lists, only the behavior tab offers "Monthly".
                    case "Monthly":
                        if (ContentViewName == "BehaviorView")
                        {
                            Xamarin.Forms.MessagingCenter.Send<string>("", "BehaviorView");
                        }
                        break;
                    // Among the choices the popup lists contain, only "Daily" from the credit tab
                    // reaches this branch, and it re-sends the credit message.
                    default:
                        if (ContentViewName == "CreditView")
                        {
                            Xamarin.Forms.MessagingCenter.Send<string>("", "CreditView");
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                ExceptionsMsgs.DisplayMsg(ex.Message, GetType().Name);
            }
        }

        public ICommand EducationClick => new Command(EducationClickasync);

        /// <summary>
        /// Switching to education always resets the period to weekly through LabelPeriod,
        /// LabelChoice "W" and the weekly pane. It then restores the two education choices before
        /// announcing the weekly view.
        /// </summary>
        private void EducationClickasync()
        {
            LabelPeriod = "Weekly";
            ContentViewName = "EducationView";
            ColorEducationText = "#18b8ff";
            ColorBehaviourText = "#D3D3D3";
            ColorCreditText = "#D3D3D3";
            VisibilityEducation = false;
            VisibilityBehavior = false;
            VisibilityCredit = false;
            VisibilityEducationWeekly = true;
            Popup.ItemsSource = new List<string> { "All Time", "Weekly" };
            StaticList.LabelChoice = "W";
            MessagingCenter.Send<string>("", "EducationWeeklyView");
        }

        public ICommand BehaviourClick => new Command(BehaviourClickasync);

        /// <summary>
        /// Behavior offers monthly, weekly and all-time periods, and only the behavior pane is
        /// visible.
        /// </summary>
        private void BehaviourClickasync()
        {
            LabelPeriod = "Weekly";
            ContentViewName = "BehaviorView";
            ColorBehaviourText = "#18b8ff";
            ColorEducationText = "#D3D3D3";
            ColorCreditText = "#D3D3D3";
            VisibilityEducation = false;
            VisibilityBehavior = true;
            VisibilityCredit = false;
            VisibilityEducationWeekly = false;
            Popup.ItemsSource = new List<string> { "Monthly", "Weekly", "All Time" };            
            StaticList.LabelChoice = "W";
            MessagingCenter.Send<string>("", "BehaviorView");
        }

        public ICommand CreditClick => new Command(CreditClickasync);

        /// <summary>
        /// Credit offers daily instead of monthly. A daily choice is handled by the default branch
        /// of ListChoiceItemClicked.
        /// </summary>
        private void CreditClickasync()
        {
            LabelPeriod = "Weekly";
            ContentViewName = "CreditView";
            ColorCreditText = "#18b8ff";
            ColorEducationText = "#D3D3D3";
            ColorBehaviourText = "#D3D3D3";
            VisibilityEducation = false;
            VisibilityBehavior = false;
            VisibilityCredit = true;
            VisibilityEducationWeekly = false;
            Popup.ItemsSource = new List<string> { "Daily", "Weekly", "All Time" };
            StaticList.LabelChoice = "W";
            MessagingCenter.Send<string>("", "CreditView");
        }
    }
}
