using Android.App;
using Android.Content;
using DalroTia.Droid;
using DalroTia.Interfaces;
using Xamarin.Forms;

[assembly: Dependency(typeof(SentAppToBackground))]
namespace DalroTia.Droid
{
    /// <summary>
    /// Sends the app to the background by showing the home screen, so the child can open other
    /// apps during fun time.
    /// </summary>
    public class SentAppToBackground : ISentAppToBackground
    {
        public void GoToBackground()
        {
            Intent startMain = new Intent(Intent.ActionMain);
            startMain.AddCategory(Intent.CategoryHome);
            startMain.SetFlags(ActivityFlags.NewTask);
            Android.App.Application.Context.StartActivity(startMain);
        }
    }
}
