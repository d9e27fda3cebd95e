namespace DalroTia.RestClients
{
    /// <summary>
    /// Every endpoint is a compile-time constant built on serverApiUrl, so changing the host means
    /// a rebuild.
    /// </summary>
    public class ApiConfig
    {
        //Urls
        private const string serverUrl = "https://api.backend.example";
        /// <summary>
        /// Both URL constants hold the same host; every endpoint below uses only this one.
        /// </summary>
        private const string serverApiUrl = "https://api.backend.example";

        //Endpoints
        public const string posttimewon = serverApiUrl + "/TimesWon/AddTimeWon";

        /// <summary>
        /// Endpoints ending in "=" expect the caller to append the value; the ones with {0} and {1}
        /// are meant for string.Format.
        /// </summary>
        public const string getChildById = serverApiUrl + "/Children/Get?id=";
        public const string getChildHomeById = serverApiUrl + "/Children/GetHome?id=";
        public const string getReportByChildId = serverApiUrl + "/Children/GetReport?id=";

        public const string getChallengesByChildId = serverApiUrl + "/Challenges/GetChildChallenges?id=";
        public const string getChallengesPToValidateByChildId = serverApiUrl + "/Challenges/GetPToValidate?idChild=";
        public const string getChallengesPToDoByChildId = serverApiUrl + "/Challenges/GetPToDo?idChild=";
        public const string getChallengesCReceivedByChildId = serverApiUrl + "/Challenges/GetCReceived?idChild=";
        public const string getChallengesCArchivedByChildId = serverApiUrl + "/Challenges/GetCArchived?idChild=";

        public const string getGiftsByChildId = serverApiUrl + "/Gifts/GetChildGifts?id=";
        public const string getGiftsSentReceivedByChildId = serverApiUrl + "/Gifts/GetSentReceived?idChild=";
        public const string getGiftsGotWonByChildId = serverApiUrl + "/Gifts/GetGotWon?idChild=";

        public const string getQuestionsByChildId = serverApiUrl + "/Sessions/GetRandomSession?idChild=";
        /// <summary>
        /// Unlike the line above, this one carries a {0} placeholder and has to be formatted, not
        /// appended to.
        /// </summary>
        public const string getQuestionsSessionByChildId = serverApiUrl + "/Sessions/GetRandomBySubject?idChild={0}";

        public const string activateChild = serverApiUrl + "/Children/Activate?code=";
        public const string uploadPhoto = serverApiUrl + "/Files/CustomUploadPhoto";
        public const string takeChallenge = serverApiUrl + "/Challenges/Take";
        public const string takeGift = serverApiUrl + "/Gifts/Take?idGift=";
        public const string validateGift = serverApiUrl + "/Gifts/Validate?idGift=";
        public const string postAnswers = serverApiUrl + "/Sessions/SaveAnswers";
        public const string addWalletToGift = serverApiUrl + "/Gifts/AddWallet?walletvalue={0}&idgift={1}";

        public const string createParent = serverApiUrl + "/Users/Register";
        public const string UpdatePinParent = serverApiUrl + "/Users/UpdatePin";
        public const string UpdatePasswordParent = serverApiUrl + "/Users/UpdatePassword";
        public const string ForgotPasswordParent = serverApiUrl + "/Users/ForgotPassword?email=";
        /// <summary>
        /// Both the email and the new password go into the query string, so callers must URL-encode
        /// them.
        /// </summary>
        public const string ResetPasswordParent = serverApiUrl + "/Users/ResetPassword?email={0}&newPassword={1}";
        /// <summary>
        /// The token goes into the query string and needs URL encoding if it can contain reserved
        /// characters.
        /// </summary>
        public const string SubscribeFirebaseParent = serverApiUrl + "/Users/SubscribeFirebase?idParent={0}&token={1}";

        public const string setGiftsSeen = serverApiUrl + "/Gifts/SetSeen?idChild=";
        public const string getCursusAndSchoolYears = serverApiUrl + "/SchoolYears/GetAllCursusWithYears";
        public const string createChild = serverApiUrl + "/Children/AddChild";
        public const string createChallenge = serverApiUrl + "/Challenges/AddChallenge";
        public const string createGift = serverApiUrl + "/Gifts/AddGift";

        public const string addFreeCredit = serverApiUrl + "/Credits/AddFreeCredits";
        public const string getFrequencies = serverApiUrl + "/Frequencies/GetAll";
        public const string loginParent = serverApiUrl + "/Users/Login";
        public const string getChildrenByParentId = serverApiUrl + "/Children/GetAll?idParent=";
        public const string removeChallenge = serverApiUrl + "/Challenges/Remove?id=";
        /// <summary>
        /// Both values are string.Format arguments; the code is inserted as given, without
        /// encoding.
        /// </summary>
        public const string setChildQRcode = serverApiUrl + "/Children/SetQRCode?idchild={0}&code={1}";

        public const string getRunTime = serverApiUrl + "/Children/GetRunTimes?id={0}&filter={1}";
        public const string updateRunTime = serverApiUrl + "/Children/UpdateRunTimes";

        public const string getRunMode = serverApiUrl + "/RunMode/GetByChild?childId=";
        public const string updateRunMode = serverApiUrl + "/Children/UpdateRunMode?childId={0}&modeId={1}";
        public const string validateChallenge = serverApiUrl + "/Challenges/Validate?idchallenge=";

        public const string getReportAverage = serverApiUrl + "/Reports/GetAverage?idchild={0}&filter={1}";
        public const string getReportAverageProgram = serverApiUrl + "/Reports/GetAverageProgram?idchild={0}&filter={1}";
        public const string getReportMaxDifficultyLevel = serverApiUrl + "/Reports/GetMaxDifficultyLevel?idchild=";
        public const string getReportSucceededExercices = serverApiUrl + "/Reports/SucceededExercices?idchild=";
        public const string getReportSubjectsToReview = serverApiUrl + "/Reports/GetSubjectsToReview?idchild={0}&nbre={1}";
        public const string getReportTestAchieved = serverApiUrl + "/Reports/GetTestAchieved?idchild={0}&filter={1}";
        public const string getReportAverageBySchoolYear = serverApiUrl + "/Reports/GetAverageBySchoolYear?idchild={0}&filter={1}";
        public const string getReportChallengesCount = serverApiUrl + "/Reports/GetChallengesCount?idchild={0}&filter={1}";
        public const string getReportGoodBehaviorMarks = serverApiUrl + "/Reports/GoodBehaviorMarks?idchild={0}&filter={1}";
        public const string getReportGiftCount = serverApiUrl + "/Reports/GetGiftCount?idchild={0}&filter={1}";
        public const string getReportCreditGotCount = serverApiUrl + "/Reports/CreditGotCount?idchild={0}&filter={1}";
        public const string getReportCreditGotValue = serverApiUrl + "/Reports/CreditGotValue?idchild={0}&filter={1}";

        public const string getPrograms = serverApiUrl + "/Programs/GetPrograms";
        public const string getProgramsByChild = serverApiUrl + "/Programs/GetSubjectsByChild?idChild=";
        public const string getFiltredSubjects = serverApiUrl + "/Programs/GetFiltredSubjects";
        public const string saveConfigSubjects = serverApiUrl + "/Children/SaveConfigSubjects";

        public const string getMaxValueAppConfig = serverApiUrl + "/GlobalConfigs/Get";
        public const string getVersionAppConfig = serverApiUrl + "/GlobalConfigs/GetVersion";
        public const string getAndroidPermissionConfig = serverApiUrl + "/GlobalConfigs/GetAndroidPermission?idPhone=";

        public const string getInfoParent = serverApiUrl + "/Users/Get?parentId=";

        public const string editchildParent = serverApiUrl + "/Children/EditChild";
        public const string deletechildParent = serverApiUrl + "/Children/Delete?id={0}";
        public const string UpdateChallenge = serverApiUrl + "/Challenges/EditChallenge";

        /// <summary>
        /// These paths start with lowercase "sessions", while other paths use "Sessions"; this only
        /// matters if the server treats path case as significant.
        /// </summary>
        public const string GetPlanetSubject = serverApiUrl + "/sessions/GetSubjectPlanet?id={0}&path={1}";
        public const string GetMainPlanet = serverApiUrl + "/Children/GetMainPlanet?id={0}&path={1}";
        public const string GetListSubjectPlanets = serverApiUrl + "/sessions/GetSubjectPlanetPhotos?idSubject={0}&idChild={1}&path={2}";
        public const string GetActualGlobalPlanet = serverApiUrl + "/Children/GetCurrentMainGlobalPlanet?id={0}&path={1}";

        public const string UpdateGift = serverApiUrl + "/Gifts/EditGift";
        public const string DeleteGift = serverApiUrl + "/Gifts/RemoveGift?id=";

        /// <summary>
        /// UpdatePin and the other PascalCase names are public constants as well, so callers refer
        /// to them by these exact names.
        /// </summary>
        public const string SendLoockScreenCreditWon = serverApiUrl + "/Credits/AddScreenOffCredit";
        /// <summary>
        /// This path is all lowercase, unlike the "Children" paths above.
        /// </summary>
        public const string sendLoveMessage = serverApiUrl + "/children/sendlovemessage";
    }
}
