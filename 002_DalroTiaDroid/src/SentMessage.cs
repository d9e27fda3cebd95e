using Android.Content;
using DalroTia.Droid;
using DalroTia.Interfaces;
using Xamarin.Forms;

[assembly: Dependency(typeof(SentMessage))]
namespace DalroTia.Droid
{
    /// <summary>
    /// Opens a WhatsApp conversation with the number (international form, without the "+") and the
    /// text, through WhatsApp's click-to-chat link.
    /// </summary>
    public class SentMessage : ISentMessage
    {
        public void SendWhatsappMsg(string message, string phoneNumber)
        {
            var uri = Android.Net.Uri.Parse("https://api.whatsapp.com/send?phone=" + phoneNumber.TrimStart('+')
                + "&text=" + System.Uri.EscapeDataString(message));
            Intent intent = new Intent(Intent.ActionView, uri);
            intent.SetFlags(ActivityFlags.NewTask);
            Android.App.Application.Context.StartActivity(intent);
        }
    }
}
