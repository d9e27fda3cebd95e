/*
 * Declares the asynchronous local-storage contract for one child's data: the child profile,
 * subject averages, day time configs, earned time, offline credit, questions, sessions and their
 * responses. Getters return lists or single records. Most writes return an int and a few return a
 * bare Task, so callers only get a result value from the int-returning ones. The contract also
 * covers dropping single tables and deleting the whole database.
 */
using DalroTia.Models;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace DalroTia.Services
{
    public interface ISQLiteServices
    {
        Task<ChildHome> GetChild(int idChild);
        Task<List<AveragePrograms>> GetChildAverages();
        Task<AveragePrograms> GetChildAverageBySubject(int idSubject);
        Task<List<DayConfig>> GetChildTimesConfig();
        Task<List<TimeWonChild>> GetChildTimeWon();
        Task<List<OfflineCredit>> GetChildScreenLock();
        Task<List<Question>> GetChildQuestionsSession(int idSession);
        /// <summary>
        /// Takes no argument, so which session id it returns depends only on what the
        /// implementation has stored.
        /// </summary>
        Task<int> ChooseChildSession();
        Task<List<SessionResponseChild>> GetChildResponsesSession();
        Task<bool> IsExistQuestion(int id);
        Task<int> GetChildSessionsCount();

        Task<int> InsertOrUpdateChild(ChildHome child);
        /// <summary>
        /// Two flags steer the credit change; isCreditFun is optional and is false whenever the
        /// caller leaves it out.
        /// </summary>
        Task<int> UpdateChildCredit(int idChild, int coins,bool isAdd,bool isCreditFun=false);
        Task InsertOrUpdateAverages(List<AveragePrograms> averages);
        Task InsertOrUpdateTimesConfig(List<DayConfig> dayConfigs);
        /// <summary>
        /// Both this and InsertChildQuestions take the same list; the name marks this one as also
        /// updating existing rows.
        /// </summary>
        Task InsertOrUpdateChildQuestions(List<Question> questions);
        Task InsertChildQuestions(List<Question> questions);
        Task<int> InsertChildQuestionsSession(Session session);
        Task InsertChildResponsesSession(SessionResponseChild sessionResponse);
        Task<int> UpdateSessionToSuccessful(int idSession);
        Task<int> InsertChildTimeWon(TimeWonChild timeWonChild);
        Task<int> InsertChildScreenLock(OfflineCredit offlineCredit);
        Task<int> DeleteChildTimeWon(TimeWonChild timeWon);
        Task<int> DeleteChildScreenLock(OfflineCredit screenOff);
        Task<int> DeleteChildResponsesSession(SessionResponseChild sessionResponse);
        Task<int> DeleteAllChildSessions();
        /// <summary>
        /// Scoped by one session id, unlike DeleteAllChildSessions above, which takes no argument.
        /// </summary>
        Task<int> DeleteChildSessionsWithQuestions(int idSession);
        Task<int> DropTableAverage();
        Task<int> DropTableResponsesSession();
        Task DropTableQuestion();
        Task DeleteDataBase();
    }
}
