/*
 * Fills the child's profile from the shared session record. When any string is sent under
 * "CProfileViewModel", as CHomeViewModel.GetInfo does after loading the child, Init runs on a
 * worker task and copies the record's fields into bindable properties. Then, holding
 * StaticList.SyncGate so a sync cannot run at the same time, it turns the balance into a fun-time
 * span and reads the current time mode. The logout command only opens the PIN popup.
 */
using DalroTia.Interfaces;
using DalroTia.Models;
using DalroTia.Utils;
using DalroTia.Views.PopUpAnimation;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace DalroTia.ViewModels
{
    public class CProfileViewModel : BaseViewModel
    {
        public IWatchDogServices WatchDogServices { get; }
        private readonly IConvertTimeServices convertTimeServices;

        public CProfileViewModel(IWatchDogServices watchDogServices, IConvertTimeServices convertTimeServices)
        {
            WatchDogServices = watchDogServices;
            this.convertTimeServices = convertTimeServices;

            MessagingCenter.Subscribe<string>(this, "CProfileViewModel", sender =>
            {
                // Task.Run returns to the sender at once. Because Init is async void, the task
                // ends at Init's first await, not when the profile is filled.
                Task.Run(Init);
            });
        }
        #region Properties
        public ICommand LogOut => new Command(LogOutasync);
        string fullName;
        public string FullName { get => fullName; set
            {
                fullName = value;
                OnPropertyChanged(nameof(FullName));
            }
        }
        string photo;
        public string Photo { get => photo; set
            {
                photo = value;
                OnPropertyChanged(nameof(Photo));
            }
        }
        string level;
        public string Level { get=>level; set
            {
                level = value;
                OnPropertyChanged(nameof(Level));
            }
        }
        int creditWon;
        public int CreditWon { get => creditWon; set
            {
                creditWon = value;
                OnPropertyChanged(nameof(CreditWon));
            }
        }
        string digitalWellness;
        public string DigitalWellness { get => digitalWellness; set
            {
                digitalWellness = value;
                OnPropertyChanged(nameof(DigitalWellness));
            }
        }
        string schoolYear;
        public string SchoolYear { get=>schoolYear; set
            {
                schoolYear = value;
                OnPropertyChanged(nameof(SchoolYear));
            }
        }
        TimeSpan funTimeWon;
        public TimeSpan FunTimeWon { get=> funTimeWon; set
            {
                funTimeWon = value;
                OnPropertyChanged(nameof(FunTimeWon));
            }
        }
        ChildHome _ChildParent;
        public ChildHome ChildParent { get => _ChildParent; set
            {
                _ChildParent = value;
                OnPropertyChanged(nameof(ChildParent));
            }
        }
        string currentTime;
        public string CurrentTime
        {
            get => currentTime;
            set
            {
                currentTime = value;
                OnPropertyChanged(nameof(CurrentTime));
            }
        }
        #endregion

        #region Methods

        private async void Init()
        {
            // With no session loaded, every property keeps its previous value.
            ChildParent = StaticList.CurrentChildSession;
            if (ChildParent != null)
            {
                Photo = ChildParent.Photo;
                CreditWon = ChildParent.CreditWon;
                FullName = ChildParent.FullName;
                Level = ChildParent.Level;
                SchoolYear = ChildParent.SchoolYear;
                DigitalWellness = ChildParent.DigitalWellness;
                // The reads wait for a sync or a logout's wipe of the local data to end.
                await StaticList.SyncGate.WaitAsync();
                try
                {
                    // The minutes become a TimeSpan; for example, 90 gives 1 hour 30 minutes. A
                    // null result keeps the previous value. This call passes false, while
                    // CHomeViewModel.ConvertSold passes true for the same balance.
                    FunTimeConvertMessage funTimeConvert = await convertTimeServices.CalculateTimeMinutes(ChildParent.Balance,false);
                    if(funTimeConvert != null)
                    {
                        FunTimeWon = TimeSpan.FromMinutes(funTimeConvert.TimeMinutes);
                    }

                    // Falls back to the same "Temps normal" label as the home screen when no day
                    // config is found.
                    DayConfigDatetime dayConfigDatetime = await convertTimeServices.GetTimeConfigCoef();
                    if (dayConfigDatetime != null)
                    {
                        CurrentTime = dayConfigDatetime.Timeconfig.Name;
                    }
                    else
                    {
                        CurrentTime = "Temps normal";
                    }
                }
                catch (Exception ex)
                {
                    ExceptionsMsgs.DisplayMsg(ex.Message, GetType().Name);
                }
                finally
                {
                    // Released in finally, so a failed conversion or read cannot leave the home
                    // screen's sync waiting on the gate.
                    StaticList.SyncGate.Release();
                }
            }
        }

        private async void LogOutasync(object obj)
        {
            // Logging out goes through the PIN popup; this method clears nothing itself.
            await NavigateToPopupPage(new PinLogOutChildPopUp());
        }

        #endregion

    }
}
