/*
 * Holds the app's in-memory shared state as public static fields that any page or service can read
 * and overwrite; unlike Settings, nothing here outlives the process. A few fields start with new
 * objects, an empty list or fixed values, and the rest start as null, zero or false until some
 * caller assigns them. SyncGate admits one holder at a time because its initial and maximum counts
 * are both 1. It is not reentrant, and each completed wait must be matched by exactly one Release.
 */
using DalroTia.Models;
using System.Collections.Generic;

namespace DalroTia.Utils
{
    public class StaticList
    {
        public static bool NavigateFromChildMenu = false;

        /// <summary>
        /// These three start as new empty instances, so a read before assignment sees an empty
        /// object or list rather than null; fields without initializers, such as
        /// CurrentChildSession, start as null.
        /// </summary>
        public static Program ProgramSelected = new Program();
        public static ConfigSubjects configSubjects = new ConfigSubjects();

        public static ChildHome CurrentChildSession;

        public static bool IsParentDevice;
        public static string PasswordVerificationCode;
        public static string PasswordVerificationEmail;
        public static bool LoginGoogleClicked;
        public static bool LoginfacebookClicked;

        public static List<int> ListIdProgramSelected = new List<int>();

        public static Parent ParentToCreate;

        public static double ValueSlider;
        public static int PChildClickedId;
        public static ChildParent ChildItemClicked;
        public static List<ChildParent> ParentChildren;
        public static ParentInfo CurrentParent;
        public static Challenge ChallengeClickedUpdate;
        public static string ChoiceAddPhoto;
        public static string QrCodeChild;

        public static Challenge ChallengeClickedToDoChild;
        public static string PinCodeToConfirmate;
        public static int IdSchoolYear;
        public static bool NavigationFromHome;
        /// <summary>
        /// Starts as "A", while the other string fields start as null.
        /// </summary>
        public static string LabelChoice = "A";
        public static string TimeSpantQuestions;
        public static int NbrCorrectQuestions;

        public static ConfigMaxValue ConfigMaxValue;
        public static bool NavigateFromResult;

        public static bool AppIsSleep;

        public static int Alpha = 2;
        public static int Beta = 2;
        public static int CreditQcmWon;

        public static int ChildBalance;
        public static ChildMainPlanetModel ChildMainPlanet;

        public static int IdSubjectEra;

        public static SubjectPlanetInfo subjectPlanetInfo;
        public static MainPlanet ActualGlobalMainPlanet;
        public static Gift GiftToUpdate;
        public static int SessionId;
        public static List<Question> QuestionsSession;

        public static List<AndroidPermission> AndroidPermissions;

        /// <summary>
        /// In-memory fields that share names with persisted Settings properties. They are not
        /// linked, so each must be written wherever its value is needed.
        /// </summary>
        internal static int _CoinsSpend;
        internal static int _TimeSpend;
        internal static int _CoinsWonOffLine;
        internal static int _TimeOffLine;
        /// <summary>
        /// Any code can read it, but only this assembly can assign it.
        /// </summary>
        public static FunTimeConvertMessage FunTimeConvert { get; internal set; }

        /// <summary>
        /// Taken by everything that rewrites the child's local data against the server (the home sync, a
        /// finished quiz, the logout, the screen-off reward and the fun-time record), one at a time. The
        /// profile's reads of the time slots wait on it too.
        /// </summary>
        public static readonly System.Threading.SemaphoreSlim SyncGate = new System.Threading.SemaphoreSlim(1, 1);
    }
}
