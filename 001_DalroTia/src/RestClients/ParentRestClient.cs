using DalroTia.Models;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace DalroTia.RestClients
{
    /// <summary>
    /// Calls of the parent device: children, challenges, gifts, credits, modes, run times and the
    /// parent account.
    /// </summary>
    public class ParentRestClient : BaseRestClient
    {
        public Task<ResponseMessageObject> GetCursuswithYear()
            => GetAsync<List<CursusYear>>(ApiConfig.getCursusAndSchoolYears);

        public Task<ResponseMessageObject> PostChildAsync(Child child)
            => PostAsync<ChildActivationCodeViewModel>(ApiConfig.createChild, child);

        public Task<ResponseMessageObject> UpdateQrCode(int idchild, string qrCode)
            => PostAsync<bool>(string.Format(ApiConfig.setChildQRcode, idchild, qrCode));

        public Task<ResponseMessageObject> UpdateChild(ChildUpdate childUpdate)
            => PutAsync<int>(ApiConfig.editchildParent, childUpdate);

        public Task<ResponseMessageObject> DeleteChildParent(int idchild)
            => DeleteAsync<bool>(string.Format(ApiConfig.deletechildParent, idchild));

        public Task<ResponseMessageObject> SendLoveMessage(LoveMessageModel loveMessage)
            => PostAsync<bool>(ApiConfig.sendLoveMessage, loveMessage);

        public Task<ResponseMessageObject> PostFreeCreditAsync(Credit credit)
            => PostAsync<bool>(ApiConfig.addFreeCredit, credit);

        public Task<ResponseMessageObject> GetAllFrequency()
            => GetAsync<List<Frequency>>(ApiConfig.getFrequencies);

        public Task<ResponseMessageObject> PostGiftdAsync(Gift gift)
            => PostAsync<bool>(ApiConfig.createGift, gift);

        public Task<ResponseMessageObject> GetGifByIdChild(int childid)
            => GetAsync<List<Gift>>(ApiConfig.getGiftsByChildId + childid);

        public Task<ResponseMessageObject> GetSentReceivedGiftsByIdChild(int childid)
            => GetAsync<List<Gift>>(ApiConfig.getGiftsSentReceivedByChildId + childid);

        public Task<ResponseMessageObject> GetGotWonGiftsByIdChild(int childid)
            => GetAsync<List<Gift>>(ApiConfig.getGiftsGotWonByChildId + childid);

        public Task<ResponseMessageObject> SetGiftSeenByIdChild(int childid)
            => PostAsync<bool>(ApiConfig.setGiftsSeen + childid);

        public Task<ResponseMessageObject> UpdateGift(EditGift editGift)
            => PutAsync<bool>(ApiConfig.UpdateGift, editGift);

        public Task<ResponseMessageObject> RemoveGift(int idGift)
            => DeleteAsync<bool>(ApiConfig.DeleteGift + idGift);

        public Task<ResponseMessageObject> ValidateGiftByParent(int idGift)
            => PostAsync<bool>(ApiConfig.validateGift + idGift);

        public Task<ResponseMessageObject> GetAllModeApp(int childId)
            => GetAsync<List<ModeApp>>(ApiConfig.getRunMode + childId);

        public Task<ResponseMessageObject> UpdateModeChild(int childid, int modeApp)
            => PutAsync<bool>(string.Format(ApiConfig.updateRunMode, childid, modeApp));

        public Task<ResponseMessageObject> PostChallangedAsync(AddChallengeModel challenge)
            => PostAsync<bool>(ApiConfig.createChallenge, challenge);

        public Task<ResponseMessageObject> GetChallangeBychildId(int childid)
            => GetAsync<List<Challenge>>(ApiConfig.getChallengesByChildId + childid);

        public Task<ResponseMessageObject> RemoveChallange(int idChallange)
            => DeleteAsync<bool>(ApiConfig.removeChallenge + idChallange);

        public Task<ResponseMessageObject> ValidateChallengeByParent(int idChallange)
            => PostAsync<bool>(ApiConfig.validateChallenge + idChallange);

        public Task<ResponseMessageObject> UpdateChallenge(Challenge challenge)
            => PutAsync<bool>(ApiConfig.UpdateChallenge, challenge);

        public Task<ResponseMessageObject> GetPToValidateChallengeBychildId(int childid)
            => GetAsync<List<Challenge>>(ApiConfig.getChallengesPToValidateByChildId + childid);

        public Task<ResponseMessageObject> GetPToDoChallengeBychildId(int childid)
            => GetAsync<List<Challenge>>(ApiConfig.getChallengesPToDoByChildId + childid);

        public Task<ResponseMessageObject> GetChildByIdParent(long parentid)
            => GetAsync<List<ChildParent>>(ApiConfig.getChildrenByParentId + parentid);

        public Task<ResponseMessageObject> GetParentInfo(long parentid)
            => GetAsync<ParentInfo>(ApiConfig.getInfoParent + parentid);

        public Task<ResponseMessageObject> LoginParent(UserLogin userLogin)
            => PostAsync<ParentLoginResponse>(ApiConfig.loginParent, userLogin);

        public Task<ResponseMessageObject> CreateUserAsync(Parent parent)
            => PostAsync<ParentLoginResponse>(ApiConfig.createParent, parent);

        public Task<ResponseMessageObject> UpdatePinParentAsync(ParentPinUpdate parentupdate)
            => PutAsync<bool>(ApiConfig.UpdatePinParent, parentupdate);

        public Task<ResponseMessageObject> UpdatePasswordParentAsync(ParentPasswordUpdate parentupdate)
            => PutAsync<bool>(ApiConfig.UpdatePasswordParent, parentupdate);

        public Task<ResponseMessageObject> ForgotPasswordParentAsync(string email)
            => PostAsync<string>(ApiConfig.ForgotPasswordParent + Uri.EscapeDataString(email));

        public Task<ResponseMessageObject> ResetPasswordParentAsync(string email, string newPassword)
            => PostAsync<bool>(string.Format(ApiConfig.ResetPasswordParent, Uri.EscapeDataString(email), Uri.EscapeDataString(newPassword)));

        public Task<ResponseMessageObject> SubscribeParentAsync(int idparent, string token)
            => PostAsync<bool>(string.Format(ApiConfig.SubscribeFirebaseParent, idparent, Uri.EscapeDataString(token)));

        public Task<ResponseMessageObject> GetTimeConfigByIdChild(int idchild, string timetype)
            => GetAsync<List<DayConfig>>(string.Format(ApiConfig.getRunTime, idchild, timetype));

        public Task<ResponseMessageObject> UpdateTimeConfig(List<DayConfigUpdate> daysConfigUpdate)
            => PutAsync<bool>(ApiConfig.updateRunTime, daysConfigUpdate);
    }
}
