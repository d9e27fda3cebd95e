namespace DalroTia.ViewModels
{
    public class PFreeCreditViewModel : BaseViewModel
    {
        public PFreeCreditViewModel()
        {
        }
    }
}
