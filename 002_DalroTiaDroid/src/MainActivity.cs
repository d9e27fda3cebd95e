using Android.App;
using Android.Content.PM;
using Android.OS;

namespace DalroTia.Droid
{
    /// <summary>
    /// Launcher activity that hosts the Forms app. SingleTop lets the permission polls bring this
    /// instance back instead of stacking a new one.
    /// </summary>
    [Activity(Label = "DalroTia", Icon = "@mipmap/icon", Theme = "@style/MainTheme", MainLauncher = true, LaunchMode = LaunchMode.SingleTop)]
    public class MainActivity : global::Xamarin.Forms.Platform.Android.FormsAppCompatActivity
    {
        /// <summary>
        /// The live activity, used to start the permission screens for a result.
        /// </summary>
        public static Activity CurrentActivity { get; set; }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            CurrentActivity = this;

            Xamarin.Essentials.Platform.Init(this, savedInstanceState);
            global::Xamarin.Forms.Forms.Init(this, savedInstanceState);
            LoadApplication(new App());
        }
    }
}
