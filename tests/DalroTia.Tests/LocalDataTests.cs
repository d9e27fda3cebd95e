using System;
using System.Linq;
using System.Threading.Tasks;
using CommonServiceLocator;
using DalroTia.Models;
using DalroTia.Services;
using DalroTia.Utils;
using Xunit;

namespace DalroTia.Tests
{
    public class LocalDataTests
    {
        [Fact]
        public async Task N3_TheLocalTablesExistWhenTheChildSideFirstStoresTimeWon()
        {
            AppHost.FreshInstall();
            // The app is launched first so that the service locator resolves the app's services.
            AppHost.Launch();
            // The Android service records time won through the current service locator.
            var sqlite = ServiceLocator.Current.GetInstance<ISQLiteServices>();
            await sqlite.InsertChildTimeWon(new TimeWonChild { ChildId = 3, CreditSpent = 2, DateCreated = DateTime.Now, TimeWon = TimeSpan.FromMinutes(4) });

            Assert.Contains(await sqlite.GetChildTimeWon(), t => t.ChildId == 3 && t.TimeWon == TimeSpan.FromMinutes(4));
            // Subset allows other tables, but every table listed must exist.
            var tables = await GalleTecLiteDB.Current.Database.QueryScalarsAsync<string>("select name from sqlite_master where type = 'table'");
            Assert.Subset(tables.ToHashSet(), new[] { "ChildParent", "ReportChild", "AveragePrograms", "AverageTotal", "Question", "Proposition",
                "Session", "SessionResponseChild", "Answer", "DayReference", "TimeConfig", "DayConfig", "OfflineCredit", "TimeWonChild" }.ToHashSet());
        }
    }
}
