using DalroTia.Models;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace DalroTia.RestClients
{
    /// <summary>
    /// Calls of the child device: home data, challenges, gifts, quiz sessions, planets and earned
    /// time.
    /// </summary>
    public class ChildRestClient : BaseRestClient
    {
        /// <summary>
        /// Folder of the planet pictures on the server, sent as the "path" of the planet calls.
        /// </summary>
        private const string planetPath = "planets";

        public Task<ResponseMessageObject> GetChildHomeById(int childP)
            => GetAsync<ChildHome>(ApiConfig.getChildHomeById + childP);

        public Task<ResponseMessageObject> GetChallangeByIdChild(int idchild)
            => GetAsync<List<Challenge>>(ApiConfig.getChallengesByChildId + idchild);

        public Task<ResponseMessageObject> GetCReceivedChallenges(int idchild)
            => GetAsync<List<Challenge>>(ApiConfig.getChallengesCReceivedByChildId + idchild);

        public Task<ResponseMessageObject> GetCArchivedChallenges(int idchild)
            => GetAsync<List<Challenge>>(ApiConfig.getChallengesCArchivedByChildId + idchild);

        public Task<ResponseMessageObject> TakeChallangeAsync(GetChallangeChild childchallenge)
            => PostAsync<bool>(ApiConfig.takeChallenge, childchallenge);

        public Task<ResponseMessageObject> GetGifByIdChild(int idchild)
            => GetAsync<List<GiftChild>>(ApiConfig.getGiftsByChildId + idchild);

        public Task<ResponseMessageObject> GetSentReceivedGiftsByIdChild(int childid)
            => GetAsync<List<GiftChild>>(ApiConfig.getGiftsSentReceivedByChildId + childid);

        public Task<ResponseMessageObject> GetGotWonGiftsByIdChild(int childid)
            => GetAsync<List<GiftChild>>(ApiConfig.getGiftsGotWonByChildId + childid);

        public Task<ResponseMessageObject> TakeGiftChild(int idgift)
            => PostAsync<bool>(ApiConfig.takeGift + idgift);

        public Task<ResponseMessageObject> NegociateGiftValue(int walletvalue, int idgift)
            => PostAsync<bool>(string.Format(ApiConfig.addWalletToGift, walletvalue, idgift));

        public Task<ResponseMessageObject> GetChildQrCode(string childQrCode)
            => PostAsync<int>(ApiConfig.activateChild + Uri.EscapeDataString(childQrCode));

        public Task<ResponseMessageObject> GetQuestionSessionByIdChild(int idchild)
            => GetAsync<SessionQuestions>(ApiConfig.getQuestionsByChildId + idchild);

        public Task<ResponseMessageObject> GetSessionsByIdChild(int idchild)
            => GetAsync<List<SessionQuestions>>(string.Format(ApiConfig.getQuestionsSessionByChildId, idchild));

        public Task<ResponseMessageObject> PostResponseChildasync(SessionResponseChild responseQuestionChild)
            => PostAsync<SubjectPlanetInfo>(ApiConfig.postAnswers, responseQuestionChild);

        public Task<ResponseMessageObject> GetActualGlobalPlanet(int idchild)
            => GetAsync<MainPlanet>(string.Format(ApiConfig.GetActualGlobalPlanet, idchild, planetPath));

        public Task<ResponseMessageObject> GetListPlanetSubject(int idchild, int idsubject)
            => GetAsync<List<SubjectPlanetInfo>>(string.Format(ApiConfig.GetListSubjectPlanets, idsubject, idchild, planetPath));

        public Task<ResponseMessageObject> GetMainPlanet(int idchild)
            => GetAsync<List<MainPlanet>>(string.Format(ApiConfig.GetMainPlanet, idchild, planetPath));

        public Task<ResponseMessageObject> GetMainSubjectList(int idchild)
            => GetAsync<List<SubjectPlanetInfo>>(string.Format(ApiConfig.GetPlanetSubject, idchild, planetPath));

        public Task<ResponseMessageObject> PostLoockScreenWonCredit(OfflineCredit screenOffCredit)
            => PostAsync<bool>(ApiConfig.SendLoockScreenCreditWon, screenOffCredit);

        public Task<ResponseMessageObject> PostTimeWonhildasync(TimeWonChild timeWonChild)
            => PostAsync<bool>(ApiConfig.posttimewon, timeWonChild);
    }
}
