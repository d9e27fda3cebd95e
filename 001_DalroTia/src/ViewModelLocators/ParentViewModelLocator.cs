/*
 * Builds one Unity dependency-injection container for the parent-side screens and exposes each
 * view model as a bindable property that asks that container for an instance. The constructor
 * fills the container first with service interfaces mapped to their implementing classes, then
 * with the view model classes, so the properties can only be read after registration is done.
 * Resolving a view model lets Unity build it and fill any constructor parameter typed as one of
 * the registered interfaces with the mapped service class. Finally the container is installed as
 * the process-wide CommonServiceLocator provider.
 */
using CommonServiceLocator;
using DalroTia.Interfaces;
using DalroTia.Services;
using DalroTia.Utils;
using DalroTia.ViewModels;
using Unity;
using Unity.ServiceLocation;

namespace DalroTia.ViewModelLocators
{
    /// <summary>
    /// Holds no state beyond its own container; separate instances build separate containers, and
    /// each new instance replaces the global locator provider set by the one before it.
    /// </summary>
    public class ParentViewModelLocator
    {
        /// <summary>
        /// Assigned once in the constructor and never replaced, so every property of one locator
        /// resolves from the same set of registrations.
        /// </summary>
        private readonly UnityContainer _container;

        /// <summary>
        /// Each property resolves again on every read. The registrations below give no lifetime
        /// manager, so Unity's default transient lifetime builds a new view model on each get, and
        /// two bindings to the same property receive two separate instances that share no state.
        /// </summary>
        public BaseViewModel BaseViewModel => _container.Resolve<BaseViewModel>();
        public PRegistrationViewModel PRegistrationViewModel => _container.Resolve<PRegistrationViewModel>();
        public PinCodeViewModel PinCodeViewModel => _container.Resolve<PinCodeViewModel>();
        public PAddChildViewModel PAddChildViewModel => _container.Resolve<PAddChildViewModel>();
        public PAddChallangeViewModel PAddChallangeViewModel => _container.Resolve<PAddChallangeViewModel>();
        public PAddGiftViewModel PAddGiftViewModel => _container.Resolve<PAddGiftViewModel>();
        public PGiftVewModel PGiftVewModel => _container.Resolve<PGiftVewModel>();
        public PGiftSentViewModel PGiftSentViewModel => _container.Resolve<PGiftSentViewModel>();
        public PGiftGotViewModel PGiftGotViewModel => _container.Resolve<PGiftGotViewModel>();
        public PChallangeViewModel PChallangeViewModel => _container.Resolve<PChallangeViewModel>();
        public PChallengeToDoViewModel PChallengeToDoViewModel => _container.Resolve<PChallengeToDoViewModel>();
        public PLoginViewModel PLoginViewModel => _container.Resolve<PLoginViewModel>();
        public PAddCreditViewModel PAddCreditViewModel => _container.Resolve<PAddCreditViewModel>();
        public PHomeViewModel PHomeViewModel => _container.Resolve<PHomeViewModel>();
        public BarCodeViewModel BarCodeViewModel => _container.Resolve<BarCodeViewModel>();
        public PTimeConfigViewModel PTimeConfigViewModel => _container.Resolve<PTimeConfigViewModel>();
        public WorkTimeViewModel WorkTimeViewModel => _container.Resolve<WorkTimeViewModel>();
        public FunTimeViewModel FunTimeViewModel => _container.Resolve<FunTimeViewModel>();
        public BedTimeViewModel BedTimeViewModel => _container.Resolve<BedTimeViewModel>();
        public PModeViewModel PModeViewModel => _container.Resolve<PModeViewModel>();
        public PEditChildViewModel PEditChildViewModel => _container.Resolve<PEditChildViewModel>();
        public PEditChallengeViewModel PEditChallengeViewModel => _container.Resolve<PEditChallengeViewModel>();
        public PUpdateGiftViewModel PUpdateGiftViewModel => _container.Resolve<PUpdateGiftViewModel>();
        public PHelpCenterViewModel PHelpCenterViewModel => _container.Resolve<PHelpCenterViewModel>();
        public PRateViewModel PRateViewModel => _container.Resolve<PRateViewModel>();
        public PChangePasswordViewModel PChangePasswordViewModel => _container.Resolve<PChangePasswordViewModel>();
        public PChangePinCodeViewModel PChangePinCodeViewModel => _container.Resolve<PChangePinCodeViewModel>();
        public PForgotPasswordViewModel PForgotPasswordViewModel => _container.Resolve<PForgotPasswordViewModel>();
        public PResetPasswordViewModel PResetPasswordViewModel => _container.Resolve<PResetPasswordViewModel>();
        public PCreateLoginAccountViewModel PCreateLoginAccountViewModel => _container.Resolve<PCreateLoginAccountViewModel>();
        public InstallationViewModel InstallationViewModel => _container.Resolve<InstallationViewModel>();
        public PMenuChildPopupViewModel PMenuChildPopupViewModel => _container.Resolve<PMenuChildPopupViewModel>();
        public PMainChallengeViewModel PMainChallengeViewModel => _container.Resolve<PMainChallengeViewModel>();
        public PMainGiftViewModel PMainGiftViewModel => _container.Resolve<PMainGiftViewModel>();
        public PAddChildChooseDeviceViewModel PAddChildChooseDeviceViewModel => _container.Resolve<PAddChildChooseDeviceViewModel>();
        public PSwitchToChildPopupViewModel PSwitchToChildPopupViewModel => _container.Resolve<PSwitchToChildPopupViewModel>();
        /// <summary>
        /// The property name and the resolved type differ: bindings must use PMainReportViewModel,
        /// while the object they receive is a MainReportViewModel.
        /// </summary>
        public MainReportViewModel PMainReportViewModel => _container.Resolve<MainReportViewModel>();
        public DeleteChildViewModel DeleteChildViewModel => _container.Resolve<DeleteChildViewModel>();
        public PAccountViewModel PAccountViewModel => _container.Resolve<PAccountViewModel>();
        public PSendLoveMessageViewModel PSendLoveMessageViewModel => _container.Resolve<PSendLoveMessageViewModel>();
        public ReportComportementViewModel ReportComportementViewModel => _container.Resolve<ReportComportementViewModel>();
        public PEducationATViewModel PEducationATViewModel => _container.Resolve<PEducationATViewModel>();
        public PEducationWeeklyViewModel PEducationWeeklyViewModel => _container.Resolve<PEducationWeeklyViewModel>();




        public ParentViewModelLocator()
        {
            {

                // A fresh container per locator: registrations made here are not visible to
                // containers built by other locators such as StaticDataModelLocator.
                _container = new UnityContainer();
                //Services
                _container.RegisterType<IParentServices, ParentServices>();
                // Each mapping tells Unity which class to construct when a constructor being
                // resolved asks for the interface. No lifetime manager is given, so each such
                // request gets its own new service object, and view models do not share service
                // instances through this container.
                _container.RegisterType<IAddChildServices, AddChiledServices>();
                _container.RegisterType<IPChallengesServices, PChallengesServices>();
                _container.RegisterType<IAddGiftServices, AddGiftServices>();
                _container.RegisterType<IAddCreditServices, AddCreditServices>();
                _container.RegisterType<ILoginParent, LoginParentServices>();
                _container.RegisterType<IGetChildByParent, ParentChildServices>();
                _container.RegisterType<ITimeConfigServices, TimeConfigServices>();
                _container.RegisterType<IModeServices, ModeServices>();
                _container.RegisterType<IStaticDataServices, StaticDataServices>();
                // The Services qualifier binds against the enclosing DalroTia namespace, so both
                // the interface and the class come from DalroTia.Services and not from a
                // same-named type in another imported namespace.
                _container.RegisterType<Services.IWatchDogServices, Services.WatchDogServices>();
                _container.RegisterType<IReportServices, ReportServices>();



                //ViewModels
                _container.RegisterType<BaseViewModel>();
                // Concrete view models are registered under their own type with no interface
                // mapping and the default transient lifetime.
                _container.RegisterType<PRegistrationViewModel>();
                _container.RegisterType<PinCodeViewModel>();
                _container.RegisterType<PAddChildViewModel>();
                _container.RegisterType<PAddChallangeViewModel>();
                _container.RegisterType<PAddGiftViewModel>();
                _container.RegisterType<PAddCreditViewModel>();
                _container.RegisterType<PGiftVewModel>();
                _container.RegisterType<PGiftSentViewModel>();
                _container.RegisterType<PGiftGotViewModel>();
                _container.RegisterType<PChallangeViewModel>();
                _container.RegisterType<PLoginViewModel>();
                _container.RegisterType<PHomeViewModel>();
                _container.RegisterType<BarCodeViewModel>();
                _container.RegisterType<ReportComportementViewModel>();
                _container.RegisterType<PEducationATViewModel>();
                _container.RegisterType<PEducationWeeklyViewModel>();
                _container.RegisterType<PTimeConfigViewModel>();
                _container.RegisterType<WorkTimeViewModel>();
                _container.RegisterType<FunTimeViewModel>();
                _container.RegisterType<BedTimeViewModel>();
                _container.RegisterType<PModeViewModel>();
                _container.RegisterType<PEditChildViewModel>();
                _container.RegisterType<PEditChallengeViewModel>();
                _container.RegisterType<PUpdateGiftViewModel>();
                _container.RegisterType<PHelpCenterViewModel>();
                _container.RegisterType<PRateViewModel>();
                _container.RegisterType<PChangePasswordViewModel>();
                _container.RegisterType<PChangePinCodeViewModel>();
                _container.RegisterType<PForgotPasswordViewModel>();
                _container.RegisterType<PResetPasswordViewModel>();
                _container.RegisterType<PCreateLoginAccountViewModel>();
                _container.RegisterType<InstallationViewModel>();
                _container.RegisterType<PMenuChildPopupViewModel>();
                _container.RegisterType<PMainChallengeViewModel>();
                _container.RegisterType<PMainGiftViewModel>();
                _container.RegisterType<PAddChildChooseDeviceViewModel>();
                _container.RegisterType<PSwitchToChildPopupViewModel>();
                _container.RegisterType<DeleteChildViewModel>();
                _container.RegisterType<PAccountViewModel>();
                _container.RegisterType<PSendLoveMessageViewModel>();
                // Registration order does not matter here, because nothing is resolved until a
                // property is read after the constructor has finished.
                _container.RegisterType<PChallengeToDoViewModel>();


                // Wraps the container in the CommonServiceLocator adapter, so code that only knows
                // the IServiceLocator abstraction can resolve from it.
                var ParentModelLocator = new UnityServiceLocator(_container);
                // The provider is a static, process-wide setting. The lambda captures this
                // locator's adapter, so ServiceLocator.Current resolves from this container until
                // another locator, such as a later StaticDataModelLocator, calls
                // SetLocatorProvider again.
                CommonServiceLocator.ServiceLocator.SetLocatorProvider(() => ParentModelLocator);
            }
        }
    }
}
