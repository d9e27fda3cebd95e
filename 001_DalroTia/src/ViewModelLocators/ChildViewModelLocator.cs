/*
 * Builds one Unity container that maps the child-side service interfaces, SQLite repositories and
 * utility services to their implementations, and exposes each child view model as a property that
 * asks that container for it. All registrations happen in the constructor. The constructor ends by
 * installing the container as the global CommonServiceLocator provider, so code that goes through
 * ServiceLocator.Current resolves from the same mappings. On each property read, Unity builds the
 * view model and fills its constructor parameters from the interface mappings registered here, so
 * every dependency a view model asks for has to be mapped in the constructor.
 */
using CommonServiceLocator;
using DalroTia.Interfaces;
using DalroTia.Repositories;
using DalroTia.Services;
using DalroTia.Utils;
using DalroTia.ViewModels;
using Unity;
using Unity.ServiceLocation;

namespace DalroTia.ViewModelLocators
{
    /// <summary>
    /// Each instance owns its own container. Creating a second instance builds a fresh container
    /// and points the global locator at it, so later lookups through ServiceLocator come from the
    /// newer one.
    /// </summary>
    public class ChildViewModelLocator
    {

        /// <summary>
        /// Created in the constructor and never reassigned; every property below and the global
        /// locator read from it.
        /// </summary>
        private readonly IUnityContainer _container;

        /// <summary>
        /// None of these view models is registered with a lifetime manager, so Unity's default
        /// transient behaviour applies. Each read of this or any other property below builds a new
        /// instance, and two bindings to the same property share no state.
        /// </summary>
        public CHomeViewModel CHomeViewModel => _container.Resolve<CHomeViewModel>();

        public CChallangeViewModel CChallangeViewModel => _container.Resolve<CChallangeViewModel>();

        public CChallengeArchivedViewModel CChallengeArchivedViewModel => _container.Resolve<CChallengeArchivedViewModel>();

        public CChallengeReceivedViewModel CChallengeReceivedViewModel => _container.Resolve<CChallengeReceivedViewModel>();
        public CGiftViewModel CGiftViewModel => _container.Resolve<CGiftViewModel>();

        public CGiftReceivedViewModel CGiftReceivedViewModel => _container.Resolve<CGiftReceivedViewModel>();
        public CGiftWonViewModel CGiftWonViewModel => _container.Resolve<CGiftWonViewModel>();

        public CQuestionViewModel CQuestionViewModel => _container.Resolve<CQuestionViewModel>();
        public CScanQrViewModel CScanQrViewModel => _container.Resolve<CScanQrViewModel>();
        public CCollectChallangeViewModel CCollectChallangeViewModel => _container.Resolve<CCollectChallangeViewModel>();
        /// <summary>
        /// CResultQuestionViewModel has no RegisterType call below. Unity still builds a concrete
        /// class on Resolve by picking its constructor and resolving that constructor's parameters
        /// from the container.
        /// </summary>
        public CResultQuestionViewModel CResultQuestionViewModel => _container.Resolve<CResultQuestionViewModel>();

        public CHomeMainViewModel CHomeMainViewModel => _container.Resolve<CHomeMainViewModel>();

        public CProfileViewModel CProfileViewModel => _container.Resolve<CProfileViewModel>();

        public PinLogOutViewModel PinLogOutViewModel => _container.Resolve<PinLogOutViewModel>();

        public CGalaxyViewModel CGalaxyViewModel => _container.Resolve<CGalaxyViewModel>();

        public CGalaxyDetailViewModel CGalaxyDetailViewModel => _container.Resolve<CGalaxyDetailViewModel>();

        public BudgetSubjectsViewModel BudgetSubjectsViewModel => _container.Resolve<BudgetSubjectsViewModel>();

        public PlanetQuestionViewModel PlanetQuestionViewModel => _container.Resolve<PlanetQuestionViewModel>();

        public ActualGlobalPlanetViewModel ActualGlobalPlanetViewModel => _container.Resolve<ActualGlobalPlanetViewModel>();
        public CMainGiftViewModel CMainGiftViewModel => _container.Resolve<CMainGiftViewModel>();
        public CMainChallengeViewModel CMainChallengeViewModel => _container.Resolve<CMainChallengeViewModel>();
        public PermissionViewModel PermissionViewModel => _container.Resolve<PermissionViewModel>();
        public OverlayPermissionViewModel OverlayPermissionViewModel => _container.Resolve<OverlayPermissionViewModel>();
        public RunningBackgroundPermissionViewModel  RunningBackgroundPermissionViewModel => _container.Resolve<RunningBackgroundPermissionViewModel>();
        public UsageDataPermissionViewModel UsageDataPermissionViewModel => _container.Resolve<UsageDataPermissionViewModel>();
        public AccessibilityPermissionViewModel AccessibilityPermissionViewModel => _container.Resolve<AccessibilityPermissionViewModel>();
        public DeviceAdminPermissionViewModel DeviceAdminPermissionViewModel => _container.Resolve<DeviceAdminPermissionViewModel>();
        public CFunTimePopupViewModel CFunTimePopupViewModel => _container.Resolve<CFunTimePopupViewModel>();
        public CFunTimeGoBackPopupViewModel CFunTimeGoBackPopupViewModel => _container.Resolve<CFunTimeGoBackPopupViewModel>();
        public CScrenOffLinePopupViewModel CScrenOffLinePopupViewModel => _container.Resolve<CScrenOffLinePopupViewModel>();
        public CFreeCreditPopupViewModel CFreeCreditPopupViewModel => _container.Resolve<CFreeCreditPopupViewModel>();
        public PermissionStartViewModel PermissionStartViewModel => _container.Resolve<PermissionStartViewModel>();

        /// <summary>
        /// Nothing is resolved until a property is read, so the order of these registrations does
        /// not affect resolution; a mapping only has to exist by then. If a view model's
        /// constructor asks for an interface that is never mapped here, Resolve throws.
        /// </summary>
        public ChildViewModelLocator()
        {
            _container = new UnityContainer();
            // Each interface-to-class mapping lets Unity pass that implementation wherever a view
            // model or service constructor declares the interface.
            _container.RegisterType<ICGetChild, GetChildServices>();
            _container.RegisterType<IChildChallange, CChallangeServices>();
            _container.RegisterType<IChildGift, CGiftServices>();
            _container.RegisterType<ICQuestionServices, CQuestionService>();
            // The names are fully qualified because the Interfaces, Services and Utils namespaces
            // are all imported and each has a watchdog type. This maps the Interfaces-namespace
            // interface to the Utils implementation, and the Services-namespace interface is
            // mapped separately further down.
            _container.RegisterType<Interfaces.IWatchDogServices, Utils.WatchDogServices>();
            _container.RegisterType<IModeServices, ModeServices>();
            _container.RegisterType<IStaticDataServices, StaticDataServices>();
            _container.RegisterType<ICQuestionServices, CQuestionService>();
            _container.RegisterType<ICScanQrServices, CQrCodeService>();
            _container.RegisterType<ICCollectServices, CCollectionServices>();
            _container.RegisterType<ITimeConfigServices, TimeConfigServices>();
            _container.RegisterType<ICBadgetServices, CBadgetServices>();

            // Concrete view model registrations with no lifetime manager, so Unity keeps no
            // instance between resolves.
            _container.RegisterType<CProfileViewModel>();

            _container.RegisterType<CChallangeViewModel>();
            _container.RegisterType<CChallengeArchivedViewModel>();
            _container.RegisterType<CChallengeReceivedViewModel>();
            _container.RegisterType<CHomeViewModel>();
            _container.RegisterType<CGiftViewModel>();
            _container.RegisterType<CQuestionViewModel>();
            _container.RegisterType<CScanQrViewModel>();
            _container.RegisterType<CCollectChallangeViewModel>();
            _container.RegisterType<CCollectChallangeViewModel>();
            _container.RegisterType<CHomeMainViewModel>();
            _container.RegisterType<PinLogOutViewModel>();

            _container.RegisterType<CGalaxyViewModel>();
            _container.RegisterType<CGalaxyDetailViewModel>();
            _container.RegisterType<BudgetSubjectsViewModel>();
            _container.RegisterType<PlanetQuestionViewModel>();
            _container.RegisterType<ActualGlobalPlanetViewModel>();
            _container.RegisterType<CMainGiftViewModel>();
            _container.RegisterType<CMainChallengeViewModel>();
            

            _container.RegisterType<PermissionViewModel>();
            _container.RegisterType<OverlayPermissionViewModel>();
            _container.RegisterType<AccessibilityPermissionViewModel>();
            _container.RegisterType<UsageDataPermissionViewModel>();
            _container.RegisterType<DeviceAdminPermissionViewModel>();
            _container.RegisterType<RunningBackgroundPermissionViewModel>();
            _container.RegisterType<CFunTimePopupViewModel>();
            _container.RegisterType<CFunTimeGoBackPopupViewModel>();
            _container.RegisterType<CScrenOffLinePopupViewModel>();
            _container.RegisterType<CFreeCreditPopupViewModel>();
            _container.RegisterType<CGiftReceivedViewModel>();
            _container.RegisterType<CGiftWonViewModel>();
            _container.RegisterType<PermissionStartViewModel>();


            _container.RegisterType<IReportServices, ReportServices>();


            //Repositories
            _container.RegisterType<ISQLiteRepository<Models.ChildHome>, SQLiteRepository<Models.ChildHome>>();
            // Each model type gets its own closed generic mapping to SQLiteRepository of the same
            // model. There is no open generic registration, so a repository for a model missing
            // from this block has no mapping.
            _container.RegisterType<ISQLiteRepository<Models.ReportChild>, SQLiteRepository<Models.ReportChild>>();
            _container.RegisterType<ISQLiteRepository<Models.AveragePrograms>, SQLiteRepository<Models.AveragePrograms>>();
            _container.RegisterType<ISQLiteRepository<Models.DayConfig>, SQLiteRepository<Models.DayConfig>>();
            _container.RegisterType<ISQLiteRepository<Models.DayReference>, SQLiteRepository<Models.DayReference>>();
            _container.RegisterType<ISQLiteRepository<Models.TimeConfig>, SQLiteRepository<Models.TimeConfig>>();
            _container.RegisterType<ISQLiteRepository<Models.TimeWonChild>, SQLiteRepository<Models.TimeWonChild>>();
            _container.RegisterType<ISQLiteRepository<Models.OfflineCredit>, SQLiteRepository<Models.OfflineCredit>>();
            _container.RegisterType<ISQLiteRepository<Models.Question>, SQLiteRepository<Models.Question>>();
            _container.RegisterType<ISQLiteRepository<Models.Session>, SQLiteRepository<Models.Session>>();
            _container.RegisterType<ISQLiteRepository<Models.SessionResponseChild>, SQLiteRepository<Models.SessionResponseChild>>();

            //Utils
            _container.RegisterType <IConvertTimeServices, ConvertTimeServices>();
            // Registered like the others, so each resolution that needs ISQLiteServices gets a new
            // SQLiteServices instance.
            _container.RegisterType<ISQLiteServices, SQLiteServices>();
            // This mapping is separate from the Interfaces-namespace watchdog mapping above. A
            // constructor receives whichever implementation matches the exact interface type it
            // declares.
            _container.RegisterType<Services.IWatchDogServices, Services.WatchDogServices>();


            //Unity Service Locator
            var ChildModelLocator = new UnityServiceLocator(_container);
            // Sets the process-wide provider behind ServiceLocator.Current. On every call the
            // lambda returns the one UnityServiceLocator captured from the local, which wraps this
            // container.
            ServiceLocator.SetLocatorProvider(() => ChildModelLocator);
        }
    }
}
