/*
 * Backs the parent's home screen. GetData loads the parent's children and splits them into
 * activated and not-activated collections with their counts. It then loads the app's max-value
 * config, falling back to fixed values, and loads the parent's info into the header and shared
 * state. Most commands store the tapped child's id or item in the static StaticList before opening
 * a page or popup. A MessagingCenter subscription set up in the constructor reruns GetInfo
 * whenever a "PHomePage" message arrives; DeleteAsync sends that message after a successful
 * delete, so the list reloads. GetInfo and the refresh command run the same GetData but drive
 * different busy flags.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using System.Windows.Input;
using DalroTia.Interfaces;
using DalroTia.Models;
using DalroTia.RestClients;
using DalroTia.Utils;
using DalroTia.Views;
using DalroTia.Views.BottomPopup;
using DalroTia.Views.PopUpAnimation;
using Plugin.FirebasePushNotification;
using Xamarin.Forms;

namespace DalroTia.ViewModels
{
    public class PHomeViewModel : BaseViewModel
    {
        //Variables
        public readonly IGetChildByParent _IGetChildByParent;
        public bool IsTabVisible { get; set; } = true;
        private readonly IStaticDataServices staticDataServices;
        private readonly IParentServices parentServices;
        private readonly IAddChildServices addChildServices;
        private string parentName;
        public string ParentName
        {
            get => parentName; set
            {
                parentName = value;
                OnPropertyChanged(nameof(ParentName));
            }
        }
        /// <summary>
        /// The commands are expression-bodied, so every read of the property builds a new Command
        /// instance.
        /// </summary>
        public ICommand DeleteChildCommand => new Command<ChildParent>(DeleteChildAsync);
        /// <summary>
        /// Deletion needs two confirmations. The first popup receives command c, and running c
        /// opens a second popup naming the child. Only that second popup's command calls
        /// DeleteAsync, so nothing is sent to the server until both steps are accepted.
        /// </summary>
        private async void DeleteChildAsync(ChildParent obj)
        {
            Command commandDelete = new(() =>
            {
                DeleteAsync(obj.Id);
            });

            Command c = new(async () =>
            {
                await ShowConfirmDeletePopup("Suppression Enfant", obj.FullName, commandDelete);
            });

            await ShowDeletePopup(c);
        }
        /// <summary>
        /// The server delete is keyed by the child id. On OK, the sent message reaches this class's
        /// own "PHomePage" subscription, which reloads the lists, and the popup is closed. On any
        /// other status nothing happens and the popup stays open. An exception shows a toast
        /// instead.
        /// </summary>
        private async void DeleteAsync(int obj)
        {
            try
            {
                var response = await addChildServices.DeleteChildParent(obj);

                if (response.StatusCode == HttpStatusCode.OK)
                {
                    MessagingCenter.Send("FromEditChild", "PHomePage");
                    ClosePopUp();
                }
            }
            catch (Exception ex)
            {
                App.ShowCustomToast("Un problème est survenu, merci de réessayer", Color.White, Color.Red);
            }
        }
        public ICommand PremiumCommand => new Command(OpenPremiumAsync);
        private async void OpenPremiumAsync(object obj)
        {
            await NavigateToPopupPage(new PPremiumPopup());
        }
        public ICommand SendLoveMsgCommand => new Command<int>(SendLoveMsgAsync);
        private async void SendLoveMsgAsync(int obj)
        {
            // The id is stored in shared state before the popup is created, so it is already set
            // when that popup is built.
            StaticList.PChildClickedId = obj;
            await NavigateToPopupPage(new PSendLoveMessagePopup());
        }
        public ICommand ActivateCommand => new Command<string>(ActivateChildAccountAsync);
        private async void ActivateChildAccountAsync(string obj)
        {
            // These three shared values are set before PAddChildChooseDevicePage is constructed.
            // The command parameter arrives as the child's QR code string.
            StaticList.IsParentDevice = true;
            StaticList.NavigationFromHome = true;
            StaticList.QrCodeChild = obj;
            await NavigateToPageWithLoading(new PAddChildChooseDevicePage());
        }
        public ICommand ReportCommand => new Command<int>(OpenReportAsync);
        private async void OpenReportAsync(int obj)
        {
            // Report, challenge, education and gift all follow the same pattern: store the child
            // id in StaticList, then navigate with loading.
            StaticList.PChildClickedId = obj;

            await NavigateToPageWithLoading(new MainReportPage());
        }

        public ICommand ChallengeCommand => new Command<int>(OpenChallengeAsync);
        private async void OpenChallengeAsync(int obj)
        {
            StaticList.PChildClickedId = obj;
            await NavigateToPageWithLoading(new PMainChallengePage());
        }

        public ICommand EducationCommand => new Command<int>(OpenEducationAsync);
        private async void OpenEducationAsync(int obj)
        {
            StaticList.PChildClickedId = obj;
            await NavigateToPageWithLoading(new PProgramConfigPage());
        }

        public ICommand GiftCommand => new Command<int>(OpenGiftAsync);
        private async void OpenGiftAsync(int obj)
        {
            StaticList.PChildClickedId = obj;
            await NavigateToPageWithLoading(new PMainGiftPage());
        }

        public ICommand ModeCommand => new Command<int>(ModeAsync);
        private async void ModeAsync(int obj)
        {
            StaticList.PChildClickedId = obj;
            await NavigateToPopupPage(new PModePopUp());
        }
        public ICommand MenuChildCommand => new Command<ChildParent>(MenuChildAsync);
        private async void MenuChildAsync(ChildParent obj)
        {
            // The whole ChildParent item is stored here, not just its id.
            StaticList.ChildItemClicked = obj;
            await NavigateToPopupPage(new PMenuChildPopup());
        }
        public ICommand LeftMenuCommand => new Command(OpenMenuAsync);
        private async void OpenMenuAsync()
        {
            await NavigateToPopupPage(new PMenuParentPopup());
        }
        public ICommand SwitchToChildCommand => new Command(SwitchToChildAsync);
        private async void SwitchToChildAsync()
        {
            // ToList takes a snapshot of the active children at the time of the tap. Later reloads
            // of ListChildActive do not change the list already stored in StaticList.
            StaticList.ParentChildren = ListChildActive.ToList();
            await NavigateToPopupPage(new PSwitchToChildPopup());
        }
        public ICommand RightMenuCommand => new Command(Addchildasync);
        private async void Addchildasync()
        {
            await NavigateToPageWithLoading(new PAddChildPage());
        }
        /// <summary>
        /// Runs the same GetData as GetInfo, but toggles IsBusyRefresh instead of IsBusy.
        /// </summary>
        public ICommand GetListChild => new Command(GetListChildrefresh);

        //Fields
        private int _SelectedViewModelIndex;
        private int activeChild;
        private int notActiveChild;
        private ObservableCollection<ChildParent> _ListChildActive;
        private ObservableCollection<ChildParent> _ListChildNotActive;
        /// <summary>
        /// Holds four placeholder entries, each with a blank name, a loading image and IsBusy set.
        /// The list is static, so every instance of this view model shares it.
        /// </summary>
        public static List<ChildParent> ListChildLoad = new()
        {
            new ChildParent()
            {
                FullName="    ",
                Photo ="LoadImage.png",
                ActivatedImage ="",
                ConnectImage="",
                IsBusy=true
            },
            new ChildParent()
            {
                FullName="    ",
                Photo ="LoadImage.png",
                ActivatedImage ="",
                ConnectImage="",
                IsBusy=true
            },
            new ChildParent()
            {
                FullName="    ",
                Photo ="LoadImage.png",
                ActivatedImage ="",
                ConnectImage="",
                IsBusy=true
            },
            new ChildParent()
            {
                FullName="    ",
                Photo ="LoadImage.png",
                ActivatedImage ="",
                ConnectImage="",
                IsBusy=true
            }


        };

        //View
        public int SelectedViewModelIndex
        {
            get => _SelectedViewModelIndex;
            set
            {
                _SelectedViewModelIndex = value;
                OnPropertyChanged(nameof(SelectedViewModelIndex));
            }
        }
        public int ActiveChild
        {
            get => activeChild;
            set
            {
                activeChild = value;
                OnPropertyChanged(nameof(ActiveChild));
            }
        }
        public int NotActiveChild
        {
            get => notActiveChild;
            set
            {
                notActiveChild = value;
                OnPropertyChanged(nameof(NotActiveChild));
            }
        }
        public ObservableCollection<ChildParent> ListChildActive
        {
            get => _ListChildActive;
            set
            {
                _ListChildActive = value;
                OnPropertyChanged(nameof(ListChildActive));
            }
        }
        public ObservableCollection<ChildParent> ListChildNotActive
        {
            get => _ListChildNotActive;
            set
            {
                _ListChildNotActive = value;
                OnPropertyChanged(nameof(ListChildNotActive));
            }
        }
        bool _VisibilityEmptyList;
        public bool VisibilityEmptyList
        {
            get
            {
                return _VisibilityEmptyList;
            }
            set
            {
                _VisibilityEmptyList = value;
                OnPropertyChanged(nameof(VisibilityEmptyList));
            }
        }
        bool _NameParentVisi;
        public bool NameParentVisi
        {
            get { return _NameParentVisi; }
            set
            {
                _NameParentVisi = value;
                OnPropertyChanged(nameof(NameParentVisi));
            }
        }
        bool _VisibilityList;
        public bool VisibilityList
        {
            get
            {
                return _VisibilityList;
            }
            set
            {
                _VisibilityList = value;
                OnPropertyChanged(nameof(VisibilityList));
            }
        }

        private bool _IsBusy;
        public bool IsBusy
        {
            get => _IsBusy;
            set
            {
                _IsBusy = value;
                OnPropertyChanged(propertyName: nameof(IsBusy));
            }
        }

        private bool _IsBusyRefresh;
        public bool IsBusyRefresh
        {
            get => _IsBusyRefresh;
            set
            {
                _IsBusyRefresh = value;
                OnPropertyChanged(propertyName: nameof(IsBusyRefresh));
            }
        }
        private bool hasChildren;
        /// <summary>
        /// The setter also drives IsVisibleIconMenuCenter. The centre toolbar icon (refresh)
        /// therefore shows only when the parent has at least one child.
        /// </summary>
        public bool HasChildren
        {
            get { return hasChildren; }
            set
            {
                hasChildren = value;
                IsVisibleIconMenuCenter = value;
                OnPropertyChanged(nameof(HasChildren));
            }
        }
        /// <summary>
        /// The toolbar icons are configured here, but the centre icon's visibility is not. It
        /// follows HasChildren once GetData has run.
        /// </summary>
        public PHomeViewModel(IGetChildByParent getChildByParent, IStaticDataServices staticDataServices, IParentServices parentServices, IAddChildServices addChildServices)
        {
            _IGetChildByParent = getChildByParent;
            NameParentVisi = true;
            this.staticDataServices = staticDataServices;
            this.parentServices = parentServices;
            this.addChildServices = addChildServices;

            // Setting Menu Toolbar Items
            IconMenuLeft = "hamburgerMenu.png";
            IsVisibleIconMenuLeft = true;
            IconMenuCenter = "refresh.png";
            IconMenuRight = "addChild.png";
            IsVisibleIconMenuRight = true;

            // Any string sender that posts "PHomePage" triggers a reload. The reload runs through
            // Task.Run, so the sender does not wait for the network calls.
            MessagingCenter.Subscribe<string>(this, "PHomePage", (sender) =>
            {

                Task.Run(() =>
                {
                    GetInfo();
                });

            });


        }

        /// <summary>
        /// IsBusy stays true for the whole of GetData. Because this method is async void, callers
        /// cannot await it or see when loading ends.
        /// </summary>
        public async void GetInfo()
        {
            IsBusy = true;

            await GetData();

            IsBusy = false;


        }


        /// <summary>
        /// Makes three requests in sequence: children, config, then parent info. Each result is
        /// applied only when its status is OK, and an exception in any of them skips the remaining
        /// steps and is reported through ExceptionsMsgs. Example: for three children with two
        /// activated, ListChildActive gets 2 items, ActiveChild is 2 and NotActiveChild is 1.
        /// </summary>
        public async Task GetData()
        {
            try
            {
                //GetList Child
                var response = await _IGetChildByParent.GetChildListByIdParent(Settings._codeIdParentKey);
                if (response.StatusCode == HttpStatusCode.OK)
                {
                    var list = response.MyObject as List<ChildParent>;
                    if (list.Count == 0)
                    {
                        // A deleted last child must not stay in the lists.
                        ListChildActive = new ObservableCollection<ChildParent>();
                        ListChildNotActive = new ObservableCollection<ChildParent>();
                        HasChildren = false;
                        VisibilityEmptyList = true;
                    }
                    else
                    {
                        // Each child lands in a list according to IsActivated, and each count is
                        // read from its freshly built collection.
                        ListChildActive = new ObservableCollection<ChildParent>(list.Where(x => x.IsActivated == true));
                        ActiveChild = ListChildActive.Count;
                        ListChildNotActive = new ObservableCollection<ChildParent>(list.Where(x => x.IsActivated == false));
                        NotActiveChild = ListChildNotActive.Count;
                        HasChildren = true;
                        VisibilityEmptyList = false;
                    }

                }
                //Get Config Max Value 
                var r2 = await staticDataServices.GetMaxValueAppConfig();
                // Any non-OK status falls back to fixed limits, so StaticList.ConfigMaxValue is
                // set after this step unless an exception occurred.
                if (r2.StatusCode == HttpStatusCode.OK)
                {
                    StaticList.ConfigMaxValue = r2.MyObject as ConfigMaxValue;
                }
                else
                {
                    StaticList.ConfigMaxValue = new ConfigMaxValue { MaxChallenge = 20, MaxFreeCredit = 40, MaxGift = 1000 };
                }

                // The parent's PIN is cached in Settings here. PinLogOutViewModel compares the
                // entered PIN against this cached value, so logout needs this call to have
                // succeeded at least once.
                var res = await _IGetChildByParent.GetParentInfo(Settings._codeIdParentKey);
                if (res.StatusCode == HttpStatusCode.OK)
                {
                    var parentInfo = res.MyObject as ParentInfo;
                    HeaderTitle = "Bonjour " + parentInfo.FirstName;
                    ParentName = parentInfo.FirstName;
                    StaticList.CurrentParent = parentInfo;
                    Settings._PinCodeParent = parentInfo.Pin;
                }

            }
            catch (Exception ex)
            {
                ExceptionsMsgs.DisplayMsg(ex.Message, GetType().Name);
            }
        }

        /// <summary>
        /// Subscribes the device to the "all" push topic, then sends the current push token to the
        /// server for the stored parent id. Any exception is reported through ExceptionsMsgs.
        /// </summary>
        public async void SubscribeFirebase()
        {
            try
            {
                CrossFirebasePushNotification.Current.Subscribe("all");
                var token = CrossFirebasePushNotification.Current.Token;
                var response = await parentServices.SubscribeFirebaseParent(Settings._codeIdParentKey, token);
                if (response.StatusCode == HttpStatusCode.OK)
                {

                }
            }
            catch (Exception ex)
            {
                ExceptionsMsgs.DisplayMsg(ex.Message, GetType().Name);
            }
        }
        /// <summary>
        /// This is the pull-to-refresh variant. Using IsBusyRefresh lets the refresh indicator run
        /// separately from the main loading state.
        /// </summary>
        private async void GetListChildrefresh(object obj)
        {
            IsBusyRefresh = true;
            await GetData();
            IsBusyRefresh = false;
        }
    }
}
