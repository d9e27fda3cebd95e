/*
 * Gathers the backend endpoint URLs as static strings, each made once by joining the shared base
 * serverApiUrl to a path that starts with a slash. A caller completes a URL in one of three ways:
 * it appends a value to a path that ends in '=', it fills numbered placeholders such as {0} and
 * {1} by formatting, or it uses the path as it stands. The class has no methods and no other
 * state, so the only order that matters is the order of its static initializers.
 */
namespace DalroTia.RestClients
{
    /// <summary>
    /// Every endpoint is built on serverApiUrl when the class is first used; the host comes from
    /// the environment variable DALROTIA_API_URL when it is set, so no rebuild is needed.
    /// </summary>
    public class ApiConfig
    {
        //Urls
        private const string serverUrl = "https://api.backend.example";
        /// <summary>
        /// Holds the same host as serverUrl unless DALROTIA_API_URL is set; every endpoint below
        /// uses only this one.
        /// </summary>
        private static readonly string serverApiUrl = System.Environment.GetEnvironmentVariable("DALROTIA_API_URL") ?? serverUrl;

        //Endpoints
        public static readonly string posttimewon = serverApiUrl + "/TimesWon/AddTimeWon";

        /// <summary>
        /// Static initializers run in the order written, so every endpoint must stay below
        /// serverApiUrl; an endpoint moved above it would read null and hold only its path. This
        /// one is completed by appending: with the variable unset and id 12, it yields serverUrl
        /// followed by /Children/Get?id=12.
        /// </summary>
        public static readonly string getChildById = serverApiUrl + "/Children/Get?id=";
        public static readonly string getChildHomeById = serverApiUrl + "/Children/GetHome?id=";
        public static readonly string getReportByChildId = serverApiUrl + "/Children/GetReport?id=";

        public static readonly string getChallengesByChildId = serverApiUrl + "/Challenges/GetChildChallenges?id=";
        /// <summary>
        /// The challenge and gift lists below name the parameter idChild rather than id, so the
        /// appended value reaches the server under that name; the block above uses id.
        /// </summary>
        public static readonly string getChallengesPToValidateByChildId = serverApiUrl + "/Challenges/GetPToValidate?idChild=";
        public static readonly string getChallengesPToDoByChildId = serverApiUrl + "/Challenges/GetPToDo?idChild=";
        public static readonly string getChallengesCReceivedByChildId = serverApiUrl + "/Challenges/GetCReceived?idChild=";
        public static readonly string getChallengesCArchivedByChildId = serverApiUrl + "/Challenges/GetCArchived?idChild=";

        public static readonly string getGiftsByChildId = serverApiUrl + "/Gifts/GetChildGifts?id=";
        public static readonly string getGiftsSentReceivedByChildId = serverApiUrl + "/Gifts/GetSentReceived?idChild=";
        public static readonly string getGiftsGotWonByChildId = serverApiUrl + "/Gifts/GetGotWon?idChild=";

        public static readonly string getQuestionsByChildId = serverApiUrl + "/Sessions/GetRandomSession?idChild=";
        /// <summary>
        /// Unlike the line above, this URL ends in a {0} placeholder, so it must be filled by
        /// formatting; appending an id would leave the literal {0} in the query before it.
        /// </summary>
        public static readonly string getQuestionsSessionByChildId = serverApiUrl + "/Sessions/GetRandomBySubject?idChild={0}";

        public static readonly string activateChild = serverApiUrl + "/Children/Activate?code=";
        /// <summary>
        /// These two endpoints have no query string and carry no value in the URL itself.
        /// </summary>
        public static readonly string uploadPhoto = serverApiUrl + "/Files/CustomUploadPhoto";
        public static readonly string takeChallenge = serverApiUrl + "/Challenges/Take";
        public static readonly string takeGift = serverApiUrl + "/Gifts/Take?idGift=";
        public static readonly string validateGift = serverApiUrl + "/Gifts/Validate?idGift=";
        public static readonly string postAnswers = serverApiUrl + "/Sessions/SaveAnswers";
        /// <summary>
        /// Placeholders are filled by position: formatting with 50 and 7 gives
        /// /Gifts/AddWallet?walletvalue=50&amp;idgift=7, so the amount comes first and the gift id
        /// second.
        /// </summary>
        public static readonly string addWalletToGift = serverApiUrl + "/Gifts/AddWallet?walletvalue={0}&idgift={1}";

        public static readonly string createParent = serverApiUrl + "/Users/Register";
        public static readonly string UpdatePinParent = serverApiUrl + "/Users/UpdatePin";
        public static readonly string UpdatePasswordParent = serverApiUrl + "/Users/UpdatePassword";
        public static readonly string ForgotPasswordParent = serverApiUrl + "/Users/ForgotPassword?email=";
        public static readonly string ResetPasswordParent = serverApiUrl + "/Users/ResetPassword?email={0}&newPassword={1}";
        /// <summary>
        /// {0} is the parent id and {1} the token, in that order.
        /// </summary>
        public static readonly string SubscribeFirebaseParent = serverApiUrl + "/Users/SubscribeFirebase?idParent={0}&token={1}";

        public static readonly string setGiftsSeen = serverApiUrl + "/Gifts/SetSeen?idChild=";
        public static readonly string getCursusAndSchoolYears = serverApiUrl + "/SchoolYears/GetAllCursusWithYears";
        public static readonly string createChild = serverApiUrl + "/Children/AddChild";
        public static readonly string createChallenge = serverApiUrl + "/Challenges/AddChallenge";
        public static readonly string createGift = serverApiUrl + "/Gifts/AddGift";

        public static readonly string addFreeCredit = serverApiUrl + "/Credits/AddFreeCredits";
        public static readonly string getFrequencies = serverApiUrl + "/Frequencies/GetAll";
        public static readonly string loginParent = serverApiUrl + "/Users/Login";
        public static readonly string getChildrenByParentId = serverApiUrl + "/Children/GetAll?idParent=";
        public static readonly string removeChallenge = serverApiUrl + "/Challenges/Remove?id=";
        /// <summary>
        /// {0} is the child id and {1} the code; formatting does not check which is which, so
        /// swapped arguments still give a well-formed URL.
        /// </summary>
        public static readonly string setChildQRcode = serverApiUrl + "/Children/SetQRCode?idchild={0}&code={1}";

        public static readonly string getRunTime = serverApiUrl + "/Children/GetRunTimes?id={0}&filter={1}";
        public static readonly string updateRunTime = serverApiUrl + "/Children/UpdateRunTimes";

        public static readonly string getRunMode = serverApiUrl + "/RunMode/GetByChild?childId=";
        /// <summary>
        /// Unlike getRunMode above, which takes an appended child id, this one takes both ids
        /// through placeholders, child first and mode second.
        /// </summary>
        public static readonly string updateRunMode = serverApiUrl + "/Children/UpdateRunMode?childId={0}&modeId={1}";
        public static readonly string validateChallenge = serverApiUrl + "/Challenges/Validate?idchallenge=";

        /// <summary>
        /// Nine of the report endpoints take the child id in {0} and a filter in {1}.
        /// GetMaxDifficultyLevel and SucceededExercices instead end in idchild= and take an
        /// appended id, and GetSubjectsToReview uses {1} for nbre rather than a filter.
        /// </summary>
        public static readonly string getReportAverage = serverApiUrl + "/Reports/GetAverage?idchild={0}&filter={1}";
        public static readonly string getReportAverageProgram = serverApiUrl + "/Reports/GetAverageProgram?idchild={0}&filter={1}";
        public static readonly string getReportMaxDifficultyLevel = serverApiUrl + "/Reports/GetMaxDifficultyLevel?idchild=";
        public static readonly string getReportSucceededExercices = serverApiUrl + "/Reports/SucceededExercices?idchild=";
        public static readonly string getReportSubjectsToReview = serverApiUrl + "/Reports/GetSubjectsToReview?idchild={0}&nbre={1}";
        public static readonly string getReportTestAchieved = serverApiUrl + "/Reports/GetTestAchieved?idchild={0}&filter={1}";
        public static readonly string getReportAverageBySchoolYear = serverApiUrl + "/Reports/GetAverageBySchoolYear?idchild={0}&filter={1}";
        public static readonly string getReportChallengesCount = serverApiUrl + "/Reports/GetChallengesCount?idchild={0}&filter={1}";
        public static readonly string getReportGoodBehaviorMarks = serverApiUrl + "/Reports/GoodBehaviorMarks?idchild={0}&filter={1}";
        public static readonly string getReportGiftCount = serverApiUrl + "/Reports/GetGiftCount?idchild={0}&filter={1}";
        public static readonly string getReportCreditGotCount = serverApiUrl + "/Reports/CreditGotCount?idchild={0}&filter={1}";
        public static readonly string getReportCreditGotValue = serverApiUrl + "/Reports/CreditGotValue?idchild={0}&filter={1}";

        public static readonly string getPrograms = serverApiUrl + "/Programs/GetPrograms";
        public static readonly string getProgramsByChild = serverApiUrl + "/Programs/GetSubjectsByChild?idChild=";
        public static readonly string getFiltredSubjects = serverApiUrl + "/Programs/GetFiltredSubjects";
        public static readonly string saveConfigSubjects = serverApiUrl + "/Children/SaveConfigSubjects";

        public static readonly string getMaxValueAppConfig = serverApiUrl + "/GlobalConfigs/Get";
        public static readonly string getVersionAppConfig = serverApiUrl + "/GlobalConfigs/GetVersion";
        /// <summary>
        /// Takes a phone id appended to the query, not a child or parent id.
        /// </summary>
        public static readonly string getAndroidPermissionConfig = serverApiUrl + "/GlobalConfigs/GetAndroidPermission?idPhone=";

        public static readonly string getInfoParent = serverApiUrl + "/Users/Get?parentId=";

        public static readonly string editchildParent = serverApiUrl + "/Children/EditChild";
        /// <summary>
        /// The child id goes through {0} here, while DeleteGift below takes its id by appending, so
        /// the two removals are completed differently.
        /// </summary>
        public static readonly string deletechildParent = serverApiUrl + "/Children/Delete?id={0}";
        public static readonly string UpdateChallenge = serverApiUrl + "/Challenges/EditChallenge";

        /// <summary>
        /// These four put a path value last: {1} for three of them and {2} for
        /// GetListSubjectPlanets, which takes the subject id before the child id.
        /// </summary>
        public static readonly string GetPlanetSubject = serverApiUrl + "/sessions/GetSubjectPlanet?id={0}&path={1}";
        public static readonly string GetMainPlanet = serverApiUrl + "/Children/GetMainPlanet?id={0}&path={1}";
        public static readonly string GetListSubjectPlanets = serverApiUrl + "/sessions/GetSubjectPlanetPhotos?idSubject={0}&idChild={1}&path={2}";
        public static readonly string GetActualGlobalPlanet = serverApiUrl + "/Children/GetCurrentMainGlobalPlanet?id={0}&path={1}";

        public static readonly string UpdateGift = serverApiUrl + "/Gifts/EditGift";
        public static readonly string DeleteGift = serverApiUrl + "/Gifts/RemoveGift?id=";

        /// <summary>
        /// UpdatePin and the other PascalCase names are public fields as well, so callers refer
        /// to them by these exact names.
        /// </summary>
        public static readonly string SendLoockScreenCreditWon = serverApiUrl + "/Credits/AddScreenOffCredit";
        /// <summary>
        /// Like every field here, this is set once when the class is first used, so a change to
        /// DALROTIA_API_URL after that point is not seen.
        /// </summary>
        public static readonly string sendLoveMessage = serverApiUrl + "/children/sendlovemessage";
    }
}
