using Xamarin.Forms;

namespace DalroTia
{
    /// <summary>
    /// Entry of the PIN pages; it only sets the standard Entry properties.
    /// </summary>
    public class CustomPinEntry : Entry
    {
    }
}
