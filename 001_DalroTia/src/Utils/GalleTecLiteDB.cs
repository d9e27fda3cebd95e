using DalroTia.Models;
using SQLite;
using System;
using System.Threading.Tasks;

namespace DalroTia.Utils
{
    public class GalleTecLiteDB
    {
        private readonly SQLiteAsyncConnection _database;
        /// <summary>
        /// Table creation runs on a background task, so the constructor returns before the tables
        /// exist and early queries can race it.
        /// </summary>
        public GalleTecLiteDB(string dbPath)
        {
            _database = new SQLiteAsyncConnection(dbPath);
            Task.Run(async () => { await CreateTables(_database); });
        }

        /// <summary>
        /// Each CreateTableAsync is awaited synchronously with Wait, so the tables are created one
        /// at a time in this order; an exception arrives wrapped in AggregateException.
        /// </summary>
        public async Task CreateTables(SQLiteAsyncConnection _database)
        {
            _database.CreateTableAsync<ChildParent>().Wait();
            _database.CreateTableAsync<ReportChild>().Wait();
            _database.CreateTableAsync<AveragePrograms>().Wait();
            _database.CreateTableAsync<AverageTotal>().Wait();
            _database.CreateTableAsync<Question>().Wait();
            _database.CreateTableAsync<Proposition>().Wait();            
            _database.CreateTableAsync<Session>().Wait();
            _database.CreateTableAsync<SessionResponseChild>().Wait();
            _database.CreateTableAsync<Answer>().Wait();
            _database.CreateTableAsync<DayReference>().Wait();
            _database.CreateTableAsync<TimeConfig>().Wait();
            _database.CreateTableAsync<DayConfig>().Wait();
            _database.CreateTableAsync<OfflineCredit>().Wait();
            _database.CreateTableAsync<TimeWonChild>().Wait();
        }
    }
}
