/*
 * Keeps a child's local SQLite data in step with the backend through four injected services. The
 * Update methods fetch from the server, write what they receive into the local store and return
 * it. The Push methods read rows queued on the device, post them one at a time and delete each one
 * the server accepts, so the rest stay queued for the next call. Three Update methods throw when a
 * needed response is not OK, while UpdateLocalChildQuestion simply returns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DalroTia.Interfaces;
using DalroTia.Models;
using DalroTia.Utils;
using SQLite;

namespace DalroTia.Services
{
    public class WatchDogServices : IWatchDogServices
    {
        private readonly ISQLiteServices sQLiteServices;
        private readonly ICGetChild cGetChild;
        private readonly ITimeConfigServices timeConfigServices;
        private readonly ICQuestionServices cQuestionServices;

        public WatchDogServices(ISQLiteServices sQLiteServices, ICGetChild cGetChild
                                , ITimeConfigServices timeConfigServices
                                , ICQuestionServices cQuestionServices)
        {
            this.sQLiteServices = sQLiteServices;
            this.cGetChild = cGetChild;
            this.timeConfigServices = timeConfigServices;
            this.cQuestionServices = cQuestionServices;
        }

        public async Task<ChildHome> UpdateLocalChildData(int idChild)
        {
            var childresult = await cGetChild.GetChildHomeById(idChild);

            if (childresult.StatusCode == System.Net.HttpStatusCode.OK)
            {
                // An OK response whose object is not a ChildHome returns null and leaves the local
                // store as it was; a status other than OK reaches the throw below.
                if (!(childresult.MyObject is ChildHome child))
                    return null;

                await sQLiteServices.InsertOrUpdateChild(child);

                return child;
            }

            throw new Exception(childresult.MyObject.ToString());
        }

        public async Task<List<AveragePrograms>> UpdateLocalChildAverages(int idChild)
        {

            var result = await cGetChild.GetAvarageTotal("W", idChild);

            if (result.StatusCode == System.Net.HttpStatusCode.OK)
            {
                // The 'W' total is best effort: a status other than OK leaves
                // Settings._AverageTotal at its previous value and does not stop the program
                // request below.
                Settings._AverageTotal = (result.MyObject as AverageTotal).AveragePercentage;
            }

            var Programetresult = await cGetChild.GetAvaragePrograms("A", idChild);

            if (Programetresult.StatusCode == System.Net.HttpStatusCode.OK)
            {
                // The table is dropped before the list is checked, so an OK response with an empty
                // list leaves no averages on the device and returns null.
                await sQLiteServices.DropTableAverage();

                if (!(Programetresult.MyObject is List<AveragePrograms> listAverages) || listAverages.Count == 0)
                    return null;

                await sQLiteServices.InsertOrUpdateAverages(listAverages);

                return listAverages;
            }

            throw new Exception(Programetresult.MyObject.ToString());
        }

        public async Task<List<DayConfig>> UpdateLocalChildDayConfig(int idChild)
        {
            var dayconfigresult = await timeConfigServices.GetTimeConfigByIdChild(idChild, "a");

            if (dayconfigresult.StatusCode == System.Net.HttpStatusCode.OK)
            {
                // Nothing local is cleared here: an empty or missing list returns null and keeps
                // the stored day configs, and a non-empty one is upserted.
                if (!(dayconfigresult.MyObject is List<DayConfig> listdayconfig) || listdayconfig.Count == 0)
                    return null;

                await sQLiteServices.InsertOrUpdateTimesConfig(listdayconfig);

                return listdayconfig;
            }

            throw new Exception(dayconfigresult.MyObject.ToString());
        }

        public async Task PushServerChildTimeWon()
        {
            var childtimewon = await sQLiteServices.GetChildTimeWon();

            if (childtimewon == null || childtimewon.Count == 0)
                return;

            foreach (var time in childtimewon)
            {
                var response = await timeConfigServices.UpdateTimeWon(time);
                // A row is deleted only when the status is OK and the body converts to true; OK
                // with false keeps the row, so it is posted again on the next call.
                if (response.StatusCode == System.Net.HttpStatusCode.OK && Convert.ToBoolean(response.MyObject))
                {
                    await sQLiteServices.DeleteChildTimeWon(time);
                }
            }
        }

        public async Task PushServerChildScreenLock()
        {
            var lockoffline = await sQLiteServices.GetChildScreenLock();

            if (lockoffline == null || lockoffline.Count == 0)
                return;

            foreach (var lockObject in lockoffline)
            {
                // Follows the same rule as the time-won loop above, for the queued screen-lock
                // credits.
                var response = await timeConfigServices.PostLoockScreenWonCredit(lockObject);
                if (response.StatusCode == System.Net.HttpStatusCode.OK && Convert.ToBoolean(response.MyObject))
                {
                    await sQLiteServices.DeleteChildScreenLock(lockObject);
                }
            }
        }

        public async Task UpdateLocalChildQuestion(int idChild)
        {
            var result = await cQuestionServices.GetSessionsByChild(idChild);

            if (result.StatusCode == System.Net.HttpStatusCode.OK)
            {
                if (!(result.MyObject is List<SessionQuestions> listSessions) || listSessions.Count == 0)
                    return;

                // Old sessions and questions are cleared only after an OK response holding at
                // least one session, so a failed or empty fetch keeps the previous questions for
                // offline use.
                await sQLiteServices.DeleteAllChildSessions();
                await sQLiteServices.DropTableQuestion();

                var random = new Random();

                foreach (var session in listSessions)
                {
                    var newsession = new Session
                    {
                        DateCreation = DateTime.Now,
                        IsSuccess = false,
                        Rate = 0,
                        Name = "Session " + DateTime.Now.ToString("dd-MM hh:mm"),
                        IdSubject = session.IdSubject,
                        Order = session.Order
                    };

                    // The local session is inserted first because its returned id is what links
                    // the questions to it.
                    var idsession = await sQLiteServices.InsertChildQuestionsSession(newsession);

                    // Questions are shuffled by sorting on a random key and then stamped with the
                    // new session id; the Select changes the server's question objects in place.
                    var childQuestions = session.Questions.OrderBy(x => random.Next()).ToList().Select(c => { c.IdSession = idsession; return c; }).ToList();

                    // Only a set of exactly 20 questions is stored: with 19 or 21, the session row
                    // remains but has no questions linked to it.
                    if (childQuestions.Count == 20)
                    {
                        await sQLiteServices.InsertOrUpdateChildQuestions(childQuestions);
                    }
                }
            }
        }

        public async Task<SubjectPlanetInfo> PushServerChildSessionResponses()
        {
            var planetlist = new List<SubjectPlanetInfo>();

            var responese = await sQLiteServices.GetChildResponsesSession();

            if (responese == null || responese.Count == 0)
                return null;

            foreach (var session in responese)
            {
                var response = await cQuestionServices.GPostAnswersChild(session);
                if (response.StatusCode == System.Net.HttpStatusCode.OK)
                {
                    //Planet gagné par le child
                    var planet = response.MyObject as SubjectPlanetInfo;
                    if (planet != null)
                    {
                        planetlist.Add(planet);
                    }
                    // Only a session the server took leaves the device; a failed one is sent again
                    // next time.
                    await sQLiteServices.DeleteChildResponsesSession(session);
                }
            }

            // The planet with the highest MaxDificulty wins: values 2, 5 and 3 return the one with
            // 5, and because OrderBy is stable, a tie goes to the one posted last.
            if (planetlist.Count > 0)
                return planetlist.OrderBy(x => x.MaxDificulty).Last();

            return null;
        }

        public async Task DropDatabase()
        {
            await sQLiteServices.DeleteDataBase();
        }
    }
}
