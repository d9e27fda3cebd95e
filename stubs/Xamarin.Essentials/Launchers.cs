// Stand-in for Xamarin.Essentials: browser, e-mail composer, share sheet and clipboard; each keeps the last request so it can be read back.
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public enum BrowserLaunchMode
    {
        SystemPreferred,
        External
    }

    public static class Browser
    {
        public static string LastOpenedUri { get; private set; }

        public static BrowserLaunchMode LastLaunchMode { get; private set; }

        public static Task OpenAsync(string uri) => OpenAsync(uri, BrowserLaunchMode.SystemPreferred);

        /// <summary>
        /// Only records the request; Xamarin.Essentials opens the URI in a browser.
        /// </summary>
        public static Task OpenAsync(string uri, BrowserLaunchMode launchMode)
        {
            LastOpenedUri = uri;
            LastLaunchMode = launchMode;
            return Task.CompletedTask;
        }
    }

    public class EmailMessage
    {
        public string Body { get; set; }

        public List<string> To { get; set; }
    }

    public static class Email
    {
        public static EmailMessage LastMessage { get; private set; }

        public static Task ComposeAsync(EmailMessage message)
        {
            LastMessage = message;
            return Task.CompletedTask;
        }
    }

    public class ShareTextRequest
    {
        public string Text { get; set; }

        public string Title { get; set; }

        public string Uri { get; set; }
    }

    public static class Share
    {
        public static ShareTextRequest LastRequest { get; private set; }

        public static Task RequestAsync(ShareTextRequest request)
        {
            LastRequest = request;
            return Task.CompletedTask;
        }
    }

    public static class Clipboard
    {
        static string text;

        public static Task SetTextAsync(string value)
        {
            text = value;
            return Task.CompletedTask;
        }

        public static Task<string> GetTextAsync() => Task.FromResult(text);
    }
}
