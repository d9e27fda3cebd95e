using DalroTia.Models;
using SQLite;
using System;
using System.IO;
using System.Threading.Tasks;

namespace DalroTia.Utils
{
    public class GalleTecLiteDB
    {
        private readonly SQLiteAsyncConnection _database;
        private static readonly Lazy<GalleTecLiteDB> current = new Lazy<GalleTecLiteDB>(() => new GalleTecLiteDB(
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "DalroTia.db3")));

        /// <summary>
        /// The app's database, opened on first use in the local application data folder.
        /// </summary>
        public static GalleTecLiteDB Current => current.Value;

        public SQLiteAsyncConnection Database => _database;

        /// <summary>
        /// Completes once every table exists; queries await it so they never run before.
        /// </summary>
        public Task TablesCreated { get; }

        /// <summary>
        /// Table creation runs on a background task, so the constructor returns before the tables
        /// exist; TablesCreated tells when they do.
        /// </summary>
        public GalleTecLiteDB(string dbPath)
        {
            _database = new SQLiteAsyncConnection(dbPath);
            TablesCreated = Task.Run(async () => { await CreateTables(_database); });
        }

        /// <summary>
        /// Each CreateTableAsync is awaited synchronously with Wait, so the tables are created one
        /// at a time in this order; an exception arrives wrapped in AggregateException.
        /// </summary>
        public async Task CreateTables(SQLiteAsyncConnection _database)
        {
            _database.CreateTableAsync<ChildHome>().Wait();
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
