using System;
using Android.Content;
using Android.OS;
using CommonServiceLocator;
using DalroTia.Models;
using DalroTia.Services;
using DalroTia.Utils;
using Xamarin.Forms;

namespace DalroTia.Droid.BroadcastReceivers
{
    /// <summary>
    /// Rewards the child for time spent with the screen off during a child session: one coin per
    /// _CoOffline minutes. For example, 30 minutes off with the default 3 gives 10 coins.
    /// </summary>
    public class ScreenLockReceiver : BroadcastReceiver
    {
        // Elapsed-realtime milliseconds at the last screen-off, or null while the screen is on.
        long? screenOffTime;

        public override async void OnReceive(Context context, Intent intent)
        {
            try
            {
                if (intent.Action == Intent.ActionScreenOff)
                {
                    if (Settings._IsChildSession)
                        screenOffTime = SystemClock.ElapsedRealtime();
                    return;
                }

                // Screen on and user present both follow a screen-off; the first of them closes
                // the offline period.
                if (screenOffTime == null)
                    return;
                var minutes = (int)((SystemClock.ElapsedRealtime() - screenOffTime.Value) / 60000);
                screenOffTime = null;
                var coins = (int)(minutes / Settings._CoOffline);
                if (coins <= 0)
                    return;

                var sqliteServices = ServiceLocator.Current.GetInstance<ISQLiteServices>();
                // The credit and the home popup change only once the row is stored, so the
                // server push (PushServerChildScreenLock) matches what the child was given; no
                // home sync pulls the balance between the row and the credit. A logout queued
                // before it has ended the session, and nothing is stored.
                await StaticList.SyncGate.WaitAsync();
                try
                {
                    if (!Settings._IsChildSession)
                        return;
                    var offlineCredit = new OfflineCredit()
                    {
                        ChildId = Settings._childIdKey,
                        CoinsWon = coins,
                        TimeOffLine = minutes,
                        DateCreated = DateTime.Now
                    };
                    if (await sqliteServices.InsertChildScreenLock(offlineCredit) > 0)
                    {
                        await sqliteServices.UpdateChildCredit(Settings._childIdKey, coins, true);
                        Settings._CoinsWonOffLine = coins;
                        Settings._TimeOffLine = minutes;
                        MessagingCenter.Send<string>("FromScreenLock", "CHomePage");
                    }
                }
                finally
                {
                    StaticList.SyncGate.Release();
                }
            }
            catch (Exception ex)
            {
                ExceptionsMsgs.DisplayMsg(ex.Message, this.GetType().Name);
            }
        }
    }
}
