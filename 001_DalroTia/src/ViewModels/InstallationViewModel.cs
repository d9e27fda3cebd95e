using DalroTia.Utils;

namespace DalroTia.ViewModels
{
    /// <summary>
    /// Has no state or commands of its own; the onboarding slides bind nothing.
    /// </summary>
    public class InstallationViewModel : BaseViewModel
    {
        public InstallationViewModel() { }
    }
}
