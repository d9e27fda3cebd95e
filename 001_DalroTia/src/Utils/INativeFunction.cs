/*
 * Declares platform helpers for turning an ImageSource into bytes and showing a toast.
 */
using System.Threading.Tasks;
using Xamarin.Forms;

namespace DalroTia.Utils
{
    public interface INativeFunction
    {
        Task<byte[]> GetBitmapFromImageSourceAsync(ImageSource source);
        void ShowToast(string message);
    }
}
