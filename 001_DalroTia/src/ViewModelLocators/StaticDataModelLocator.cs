/*
 * Builds its own Unity container for the program, subject and report screens, registering the
 * static-data and report services and their view models. It exposes those view models as
 * properties that are resolved anew on each read, then installs the container as the global
 * CommonServiceLocator provider.
 */
using CommonServiceLocator;
using DalroTia.Interfaces;
using DalroTia.Services;
using DalroTia.ViewModels;
using Unity;
using Unity.ServiceLocation;

namespace DalroTia.ViewModelLocators
{
    public class StaticDataModelLocator
    {

        private readonly UnityContainer _container;
        public PProgramViewModel PProgramViewModel => _container.Resolve<PProgramViewModel>();
        public PSubjectViewModel PSubjectViewModel => _container.Resolve<PSubjectViewModel>();
        public PSelectedSubjectViewModel PSelectedSubjectViewModel => _container.Resolve<PSelectedSubjectViewModel>();

        public MainReportViewModel MainReportViewModel => _container.Resolve<MainReportViewModel>();

        public ReportEducationViewModel ReportEducationViewModel => _container.Resolve<ReportEducationViewModel>();

        public ReportComportementViewModel ReportComportementViewModel => _container.Resolve<ReportComportementViewModel>();





        public StaticDataModelLocator()
        {
            {
                _container = new UnityContainer();
                // The services are mapped again here because this container shares no
                // registrations with the parent locator's container.
                _container.RegisterType<IStaticDataServices, StaticDataServices>();
                _container.RegisterType<IReportServices, ReportServices>();
                _container.RegisterType<ReportEducationViewModel>();
                _container.RegisterType<ReportComportementViewModel>();
                _container.RegisterType<MainReportViewModel>();
                _container.RegisterType<PProgramViewModel>();
                _container.RegisterType<PSubjectViewModel>();
                _container.RegisterType<PSelectedSubjectViewModel>();







                var StaticDataModelLocator = new UnityServiceLocator(_container);
                // Overwrites any provider set earlier, including one from ParentViewModelLocator,
                // so whichever locator is constructed last backs ServiceLocator.Current.
                CommonServiceLocator.ServiceLocator.SetLocatorProvider(() => StaticDataModelLocator);
            }
        }
    }
}
