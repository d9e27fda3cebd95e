/*
 * Wraps a set of generic SQLite repositories in one service that reads, writes and clears the
 * app's local data: child profile and coin balance, subject averages, per-day time configuration,
 * time won, offline credits, question sessions and the child's responses. Most methods hand the
 * call to one repository. A few combine repositories: DayConfig rows get their TimeConfig and
 * DayReference attached on read, and those two are written before each DayConfig on save.
 * ChooseChildSession picks the next stored question session by drawing a subject at random through
 * the private GetSubjectId helper, weighted by how many eligible questions each subject holds.
 */
using DalroTia.Models;
using DalroTia.Repositories;
using Plugin.Settings.Abstractions;
using SQLite;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace DalroTia.Services
{
    /// <summary>
    /// Holds no state besides its repositories, so every call goes to the database again and
    /// nothing is cached between calls.
    /// </summary>
    public class SQLiteServices : ISQLiteServices
    {
        /// <summary>
        /// There is one repository per stored type, each supplied by the constructor and fixed for
        /// the life of the service; the OfflineCredit repository is the one named
        /// screenLockSQLiteRepository.
        /// </summary>
        private readonly ISQLiteRepository<ChildHome> childSQLiteRepository;
        private readonly ISQLiteRepository<AveragePrograms> averageSQLiteRepository;
        private readonly ISQLiteRepository<DayConfig> dayConfigSQLiteRepository;
        private readonly ISQLiteRepository<DayReference> dayReferenceSQLiteRepository;
        private readonly ISQLiteRepository<TimeConfig> timeConfigSQLiteRepository;
        private readonly ISQLiteRepository<TimeWonChild> timeWonSQLiteRepository;
        private readonly ISQLiteRepository<OfflineCredit> screenLockSQLiteRepository;
        private readonly ISQLiteRepository<Question> questionSQLiteRepository;
        private readonly ISQLiteRepository<Session> sessionSQLiteRepository;
        private readonly ISQLiteRepository<SessionResponseChild> responseSQLiteRepository;

        public SQLiteServices(ISQLiteRepository<ChildHome> childSQLiteRepository,
            ISQLiteRepository<AveragePrograms> averageSQLiteRepository,
            ISQLiteRepository<DayConfig> dayConfigSQLiteRepository,
            ISQLiteRepository<DayReference> dayReferenceSQLiteRepository,
            ISQLiteRepository<TimeConfig> timeConfigSQLiteRepository,
            ISQLiteRepository<TimeWonChild> timeWonSQLiteRepository,
            ISQLiteRepository<OfflineCredit> screenLockSQLiteRepository,
            ISQLiteRepository<Question> questionSQLiteRepository,
            ISQLiteRepository<Session> sessionSQLiteRepository,
            ISQLiteRepository<SessionResponseChild> responseSQLiteRepository)
        {
            this.childSQLiteRepository = childSQLiteRepository;
            this.averageSQLiteRepository = averageSQLiteRepository;
            this.dayConfigSQLiteRepository = dayConfigSQLiteRepository;
            this.dayReferenceSQLiteRepository = dayReferenceSQLiteRepository;
            this.timeConfigSQLiteRepository = timeConfigSQLiteRepository;
            this.timeWonSQLiteRepository = timeWonSQLiteRepository;
            this.screenLockSQLiteRepository = screenLockSQLiteRepository;
            this.questionSQLiteRepository = questionSQLiteRepository;
            this.sessionSQLiteRepository = sessionSQLiteRepository;
            this.responseSQLiteRepository = responseSQLiteRepository;
        }

        /// <summary>
        /// Get Child in Sqlite DataBase
        /// </summary>
        /// <returns></returns>
        public async Task<ChildHome> GetChild(int idChild)
        {
            return await childSQLiteRepository.Get(idChild);
        }

        /// <summary>
        /// Get All Child Averages in Sqlite DataBase
        /// </summary>
        /// <returns></returns>
        public async Task<List<AveragePrograms>> GetChildAverages()
        {
            return await averageSQLiteRepository.Get();
        }


        /// <summary>
        /// Get Child Average by subject / last
        /// </summary>
        /// <param name="idSubject"></param>
        /// <returns></returns>
        public async Task<AveragePrograms> GetChildAverageBySubject(int idSubject)
        {
            // Fetches every average stored for the subject; when several match, the last one in
            // the order the repository returns them is used.
            var averages = await averageSQLiteRepository.Get<AveragePrograms>(x => x.IdSubject == idSubject);
            // A null or empty result gives null to the caller rather than an exception.
            if (averages == null || averages.Count == 0)
            {
                return null;
            }

            return averages.LastOrDefault();
        }

        /// <summary>
        /// Get All Child Time Config Sqlite DataBase
        /// </summary>
        /// <returns></returns>
        public async Task<List<DayConfig>> GetChildTimesConfig()
        {
            List<DayConfig> allDayConfig = new List<DayConfig>();
            var dayConfigs = await dayConfigSQLiteRepository.Get();
            // Each DayConfig costs two more lookups, by TimeconfigId and DayReferenceId, to fill
            // its Timeconfig and DayReference properties; with 3 stored rows that is 1 + 3 × 2 = 7
            // queries.
            foreach (var dayconfig in dayConfigs)
            {
                dayconfig.Timeconfig = await timeConfigSQLiteRepository.Get(dayconfig.TimeconfigId);
                dayconfig.DayReference = await dayReferenceSQLiteRepository.Get(dayconfig.DayReferenceId);
                allDayConfig.Add(dayconfig);
            }

            return allDayConfig;
        }

        /// <summary>
        /// Get All Time Won in sqlite DataBase
        /// </summary>
        /// <returns></returns>
        public async Task<List<TimeWonChild>> GetChildTimeWon()
        {
            return await timeWonSQLiteRepository.Get();
        }


        /// <summary>
        /// Get All Child ScreenLocked in sqlite DataBase
        /// </summary>
        /// <returns></returns>
        public async Task<List<OfflineCredit>> GetChildScreenLock()
        {
            return await screenLockSQLiteRepository.Get();
        }


        /// <summary>
        /// Get All Child Questions items in Sqlite DataBase
        /// </summary>
        /// <returns></returns>
        public async Task<List<Question>> GetChildQuestionsSession(int idSession)
        {
            try
            {
                // Loads the session's questions together with their children so that Propositions
                // can be reordered below; a session with no questions yields an empty list, not
                // null.
                var questions = await questionSQLiteRepository.GetWithChildren<Question>(x => x.IdSession == idSession);
                if (questions == null || questions.Count == 0)
                {
                    return new List<Question>();
                }

                var result = questions.Select(c =>
                {
                    // Sorting by a fresh Guid per element puts the propositions in a random order
                    // on every call, so answer positions change each time a session is read. The
                    // questions themselves keep the order the repository returned.
                    c.Propositions = c.Propositions.OrderBy(n => Guid.NewGuid()).ToList();
                    return c;
                }).ToList();

                return result;
            }

            catch (Exception ex)
            {
                // Any exception while loading or shuffling is swallowed and gives an empty list,
                // the same result as a session with no questions.
                return new List<Question>();
            }
        }

        /// <summary>
        /// Choose child session
        /// </summary>
        /// <returns></returns>
        public async Task<int> ChooseChildSession()
        {
            try
            {
                var allquestions = await questionSQLiteRepository.Get<Question>();
                // Only sessions holding exactly 20 questions are candidates; a session with 19 or
                // 21 questions is left out entirely.
                var sessionsIds = allquestions.GroupBy(x => x.IdSession).Where(grp => grp.Count() == 20).Select(k => k.Key).ToList();
                if (sessionsIds.Count == 0)
                {
                    return 0;
                }
                // Re-reads the questions of the candidate sessions and keeps only those whose
                // StatusQuestion is 0, 2 or 3 for the weighting.
                var getQsessionsIds = await questionSQLiteRepository.Get<Question>(x => sessionsIds.Contains(x.IdSession));
                var statusQuestion = new List<int> { 0, 2, 3 };
                var questions = getQsessionsIds.Where(x => statusQuestion.Contains(x.StatusQuestion)).ToList();

               
                if (questions == null || questions.Count == 0)
                {
                    return 0;
                }

                // Each parent subject's weight is its share of the kept questions, and the list is
                // sorted from lightest to heaviest. For example, 10 kept questions under subject 4
                // and 30 under subject 9 give weights 0.25 and 0.75.
                var questionWeightList = questions.GroupBy(x => x.IdSubjectParent).Select(g =>
                {
                    return new QuestionWeight
                    {
                        Key = g.Key,
                        Weight = Convert.ToDouble(g.Count()) / Convert.ToDouble(questions.Count())
                    };

                }).OrderBy(x => x.Weight).ToList();

                if (questionWeightList == null || questionWeightList.Count == 0)
                {
                    return 0;
                }

                // Subjects with more eligible questions are drawn more often; see GetSubjectId for
                // how the draw is made.
                int subjectId = GetSubjectId(questionWeightList);

                // The drawn parent subject id is matched against Session.IdSubject, and only
                // sessions from the 20-question candidates are kept.
                var sessions = await sessionSQLiteRepository.Get<Session>(x => x.IdSubject == subjectId 
                && sessionsIds.Contains(x.Id));
                if (sessions == null || sessions.Count == 0)
                {
                    return 0;
                }

                // Among the matching sessions, the one with the smallest Order is returned.
                var sesion = sessions.OrderBy(x => x.Order).FirstOrDefault();
                return sesion.Id;
            }

            catch (Exception ex)
            {
                // 0 is the result for every empty case and for any exception, so it cannot be told
                // apart from a real failure.
                return 0;
            }
        }

        /// <summary>
        /// Get Child Responses Question in Sqlite DataBase
        /// </summary>
        /// <returns></returns>
        public async Task<List<SessionResponseChild>> GetChildResponsesSession()
        {
            // Loads every stored response together with its child rows.
            return await responseSQLiteRepository.GetWithChildren<SessionResponseChild>();
        }

        /// <summary>
        /// Get count of sessions in Sqlite DataBase
        /// </summary>
        /// <returns></returns>
        public async Task<int> GetChildSessionsCount()
        {
            // The count is taken by loading all session rows into memory.
            var sessions = await sessionSQLiteRepository.Get();
            return sessions.Count;
        }


        /// <summary>
        /// Insert/Update List Averages in Sqlite DataBase
        /// </summary>
        /// <param name="averages"></param>
        /// <returns></returns>
        public async Task InsertOrUpdateAverages(List<AveragePrograms> averages)
        {
            // Rows are written with their children using insert-or-replace, so a repeated key
            // replaces the stored row instead of adding a second one.
            await averageSQLiteRepository.InsertOrReplaceAllWithChildren(averages);
        }

        /// <summary>
        /// Insert child in Sqlite DataBase
        /// </summary>
        /// <returns></returns>

        public async Task<int> InsertOrUpdateChild(ChildHome child)
        {
            return await childSQLiteRepository.InsertOrReplace(child);
        }


        /// <summary>
        /// Update child time config in Sqlite DataBase
        /// </summary>
        /// <returns></returns>

        public async Task InsertOrUpdateTimesConfig(List<DayConfig> dayConfigs)
        {
            // For each day, its TimeConfig and DayReference are written before the DayConfig row
            // that refers to them by id; an empty list writes nothing.
            foreach (DayConfig dayconfig in dayConfigs)
            {
                await timeConfigSQLiteRepository.InsertOrReplace(dayconfig.Timeconfig);
                await dayReferenceSQLiteRepository.InsertOrReplace(dayconfig.DayReference);
                await dayConfigSQLiteRepository.InsertOrReplace(dayconfig);
            }
        }

        /// <summary>
        ///  Insert/Update questions in Sqlite DataBase 
        /// </summary>

        /// <param name="questions"></param>
        /// <returns></returns>
        public async Task InsertOrUpdateChildQuestions(List<Question> questions)
        {

            // Uses insert-or-replace with children, as opposed to the plain insert in
            // InsertChildQuestions.
            await questionSQLiteRepository.InsertOrReplaceAllWithChildren(questions);

        }

        /// <summary>
        ///  Insert questions in Sqlite DataBase 
        /// </summary>

        /// <param name="questions"></param>
        /// <returns></returns>
        public async Task InsertChildQuestions(List<Question> questions)
        {

            await questionSQLiteRepository.InsertAllWithChildren(questions);

        }

        /// <summary>
        /// Insert Session in Sqlite DataBase 
        /// </summary>
        /// <param name="session"></param>
        /// <returns></returns>
        public async Task<int> InsertChildQuestionsSession(Session session)
        {

            var retSession = await sessionSQLiteRepository.Insert(session);
            // A zero result from Insert is passed back unchanged. Otherwise the method returns
            // session.Id as it reads after the insert, not the value Insert returned.
            if (retSession == 0)
            {
                return retSession;
            }

            return session.Id;
        }


        /// <summary>
        ///  Insert Response Questions in Sqlite DataBase 
        /// </summary>
        /// <param name="sessionResponse"></param>
        /// <returns></returns>
        public async Task InsertChildResponsesSession(SessionResponseChild sessionResponse)
        {

            await responseSQLiteRepository.InsertWithChildren(sessionResponse);

        }


        /// <summary>
        /// Update Child Balance in Sqlite DataBase
        /// </summary>
        /// <param name="idChild"></param>
        /// <param name="coins"></param>
        /// <param name="isAdd"></param>
        /// <returns></returns>
        public async Task<int> UpdateChildCredit(int idChild, int coins, bool isAdd, bool isCreditFun = false)
        {
            // Reads the whole child row, changes the credit fields in memory, then writes the row
            // back with Update, whose result is returned.
            var childHomeinfo = await childSQLiteRepository.Get(idChild);
            if (isAdd)
            {
                // Adding raises both Balance and the running CreditWon total by the same amount.
                childHomeinfo.Balance += coins;
                childHomeinfo.CreditWon += coins;

            }
            else
            {
                // Spending lowers Balance and raises CreditSpentFun only when isCreditFun is set.
                // For example, Balance 50, coins 10, isAdd false and isCreditFun true give Balance
                // 40 and CreditSpentFun up by 10.
                childHomeinfo.Balance -= coins;
                if (isCreditFun)
                {
                    childHomeinfo.CreditSpentFun += coins;
                }

            }

            return await childSQLiteRepository.Update(childHomeinfo);
        }


        /// <summary>
        /// Update Session Status to Successful in sqlite
        /// </summary>
        /// <param name="idSession"></param>
        /// <returns></returns>

        public async Task<int> UpdateSessionToSuccessful(int idSession)
        {
            // Only IsSuccess changes; the rest of the session row is written back as it was read.
            var sessioninfo = await sessionSQLiteRepository.Get(idSession);
            sessioninfo.IsSuccess = true;
            return await sessionSQLiteRepository.Update(sessioninfo);
        }

        /// <summary>
        /// Insert Timewon Child in Sqlite DataBase
        /// </summary>
        /// <param name="timeWonChild"></param>
        /// <returns></returns>
        public async Task<int> InsertChildTimeWon(TimeWonChild timeWonChild)
        {
            return await timeWonSQLiteRepository.Insert(timeWonChild);
        }

        /// <summary>
        /// Insert ScreenLock Activity in Sqlite DataBase
        /// </summary>
        /// <param name="offlineCredit"></param>
        /// <returns></returns>
        public async Task<int> InsertChildScreenLock(OfflineCredit offlineCredit)
        {
            return await screenLockSQLiteRepository.Insert(offlineCredit);
        }

       
        /// <summary>
        /// Delete Child TimeWon in Sqlite DataBase
        /// </summary>
        /// <returns></returns>
        public async Task<int> DeleteChildTimeWon(TimeWonChild timeWon)
        {
            return await timeWonSQLiteRepository.Delete(timeWon);
        }

        /// <summary>
        /// Delete Child ScreenLock in Sqlite DataBase
        /// </summary>
        /// <returns></returns> 
        public async Task<int> DeleteChildScreenLock(OfflineCredit screenOff)
        {
            return await screenLockSQLiteRepository.Delete(screenOff);
        }

        /// <summary>
        /// Delete Child Responses Session in Sqlite DataBase
        /// </summary>
        /// <returns></returns>
        public async Task<int> DeleteChildResponsesSession(SessionResponseChild sessionResponse)
        {
            return await responseSQLiteRepository.Delete(sessionResponse);
        }

        /// <summary>
        /// Delete All Sessions items
        /// </summary>
        /// <returns></returns>
        public async Task<int> DeleteAllChildSessions()
        {
           
            // Clears the Session table and then the Question table; the returned count comes from
            // the session deletion only.
            var dSessions = await sessionSQLiteRepository.DeleteAll(new TableMapping(typeof(Session)));
            await questionSQLiteRepository.DeleteAll(new TableMapping(typeof(Question)));
            return dSessions;
        }


        /// <summary>
        /// Delete Session and all Question items in Sqlite DataBase
        /// </summary>
        /// <returns></returns>
        public async Task<int> DeleteChildSessionsWithQuestions(int idSession)
        {
            // The session's questions are deleted one at a time before the session row itself.
            var questions = await questionSQLiteRepository.GetWithChildren<Question>(x=>x.IdSession == idSession);
            if (questions != null && questions.Count > 0)
            {
                foreach (var q in questions)
                {
                    await questionSQLiteRepository.Delete(q);
                }
            }

            var session = await sessionSQLiteRepository.Get(idSession);
            // When no session row is found, 0 is returned even if questions were already deleted
            // above.
            if (session != null)
            {
                return await sessionSQLiteRepository.Delete(session);
            }

            return 0;
        }

        /// <summary>
        /// Drop Table Average in sqlite
        /// </summary>
        /// <returns></returns>
        public async Task<int> DropTableAverage()
        {
            return await averageSQLiteRepository.DeleteAll(new TableMapping(typeof(AveragePrograms)));
        }

        /// <summary>
        /// Drop Table Question in sqlite
        /// </summary>
        /// <returns></returns>
        public async Task DropTableQuestion()
        {
            await questionSQLiteRepository.DeleteAll(new TableMapping(typeof(Question)));
        }

        /// <summary>
        /// Drop Table Child Responses Session in sqlite
        /// </summary>
        public async Task<int> DropTableResponsesSession()
        {
            return await responseSQLiteRepository.DeleteAll(new TableMapping(typeof(SessionResponseChild)));
        }

        /// <summary>
        /// Delete Database Tables
        /// </summary>
        /// <returns></returns>
        public async Task DeleteDataBase()
        {
            // Calls DeleteAll on each of the ten repositories in turn; if one call throws, the
            // tables after it are not reached.
            await childSQLiteRepository.DeleteAll(new TableMapping(typeof(ChildHome)));
            await averageSQLiteRepository.DeleteAll(new TableMapping(typeof(AveragePrograms)));
            await dayConfigSQLiteRepository.DeleteAll(new TableMapping(typeof(DayConfig)));
            await timeConfigSQLiteRepository.DeleteAll(new TableMapping(typeof(TimeConfig)));
            await dayReferenceSQLiteRepository.DeleteAll(new TableMapping(typeof(DayReference)));
            await timeWonSQLiteRepository.DeleteAll(new TableMapping(typeof(TimeWonChild)));
            await screenLockSQLiteRepository.DeleteAll(new TableMapping(typeof(OfflineCredit)));
            await questionSQLiteRepository.DeleteAll(new TableMapping(typeof(Question)));
            await sessionSQLiteRepository.DeleteAll(new TableMapping(typeof(Session)));
            await responseSQLiteRepository.DeleteAll(new TableMapping(typeof(SessionResponseChild)));
        }

        /// <summary>
        /// Is Exist Question in sqlite Table
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public async Task<bool> IsExistQuestion(int id)
        {
            var question = await questionSQLiteRepository.Get(id);
            // A null result from Get counts as the question being absent.
            return question != null ? true : false;

        }

        /// <summary>
        /// Create associate IdSubject
        /// </summary>
        /// <param name="gquestionlist"></param>
        /// <returns></returns>
        private int GetSubjectId(List<QuestionWeight> gquestionlist)
        {
            // The result stays 0 if the draw is not below any running total, which can only happen
            // when the weights add up to no more than the draw.
            var result = 0;
            // A new Random is created for each call, and NextDouble gives a value in the range [0,
            // 1).
            var n = new Random();
            var chooseIdOrder = n.NextDouble();

            double cumul_weight = 0.0;
            // Walks the weights in ascending order, adding each to a running total, and picks the
            // first subject whose total is above the draw. With weights 0.25 and 0.75, a draw of
            // 0.6 skips subject 4 (total 0.25) and picks subject 9 (total 1.0).
            foreach (var q in gquestionlist)
            {
                cumul_weight += q.Weight;
                if (chooseIdOrder < cumul_weight)
                {
                    result = q.Key;
                    break;
                }

            }

            return result;
        }
    }
}
