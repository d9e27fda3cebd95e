/*
 * Shows the apps-block layout as a full-screen, single-instance activity with no history. The
 * return button and the back key both start the home screen and finish the activity, so the user
 * goes to the launcher rather than back to the blocked app.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Widget;

namespace DalroTia.Droid
{
    [Activity(Label = "Block Restriction", Icon = "@mipmap/icon", Theme = "@style/Theme.AppCompat.Light.NoActionBar.FullScreen", LaunchMode = Android.Content.PM.LaunchMode.SingleInstance, NoHistory = true)]
    public class BlockAppActivity : Activity
    {
        Button Backb;

        Intent startMain;
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            RequestWindowFeature(Android.Views.WindowFeatures.NoTitle);
            Window.SetFlags(Android.Views.WindowManagerFlags.Fullscreen, Android.Views.WindowManagerFlags.Fullscreen);
            SetContentView(Resource.Layout.block_apps_layout);

            startMain = new Intent(Intent.ActionMain);
            startMain.AddCategory(Intent.CategoryHome);
            startMain.SetFlags(ActivityFlags.NewTask);

            // Only the return button is wired; the layout's other views have no handlers here.
            Backb = FindViewById<Button>(Resource.Id.returnBtn);
            Backb.Click += (e, p) => { ReturnClick(); };
        }

        private void ReturnClick()
        {
            StartActivity(startMain);
            Finish();
        }

        /// <summary>
        /// Back does not return to the previous app; it goes home, like the return button.
        /// </summary>
        public override void OnBackPressed()
        {
            StartActivity(startMain);
            Finish();
        }

    }
}
