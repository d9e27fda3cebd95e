// Stand-in for Xamarin.CommunityToolkit: the toast App.ShowCustomToast displays; with no screen, the last toast shown is kept for reading.
using System.Threading.Tasks;
using Xamarin.CommunityToolkit.UI.Views.Options;
using Xamarin.Forms;

namespace Xamarin.CommunityToolkit.Extensions
{
    public static class VisualElementExtension
    {
        // The toast on display: the last one shown (null until one is shown or after a reset).
        public static ToastOptions LastToast { get; set; }

        public static Task DisplayToastAsync(this VisualElement element, ToastOptions toastOptions)
        {
            LastToast = toastOptions;
            return Task.CompletedTask;
        }
    }
}

namespace Xamarin.CommunityToolkit.UI.Views.Options
{
    public class ToastOptions
    {
        public MessageOptions MessageOptions { get; set; }

        public Color BackgroundColor { get; set; }
    }

    public class MessageOptions
    {
        public string Message { get; set; }

        public Color Foreground { get; set; }
    }
}
