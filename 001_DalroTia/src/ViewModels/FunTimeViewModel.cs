using DalroTia.Utils;

namespace DalroTia.ViewModels
{
    /// <summary>
    /// Has no state or commands of its own; the leisure-time tab binds PTimeConfigViewModel.
    /// </summary>
    public class FunTimeViewModel : BaseViewModel
    {
        public FunTimeViewModel() { }
    }
}
