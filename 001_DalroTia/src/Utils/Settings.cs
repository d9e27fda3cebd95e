/*
 * Persists app-wide values through the Plugin.Settings store behind CrossSettings.Current, with
 * one static property per value. Each property reads with GetValueOrDefault and writes with
 * AddOrUpdateValue, so the data survives restarts. Keys follow two schemes: nameof on a private
 * constant, which yields the constant's identifier text, or a string literal. A getter returns its
 * given default whenever the key is absent, so a fresh install reads zeros, false, empty strings,
 * fixed coefficients or the current time. Nothing is cached; every read and write goes to the
 * store.
 */
using Plugin.Settings;
using Plugin.Settings.Abstractions;

namespace DalroTia.Utils
{

    public static class Settings
    {
        #region Setting Constants

        /// <summary>
        /// nameof(codeIdParent) yields "codeIdParent", so the identifier, not the string assigned
        /// here, is the stored key. Renaming any constant used with nameof changes its key and
        /// leaves values stored earlier unread.
        /// </summary>
        const string codeIdParent = "codeIdParent_Key";
        /// <summary>
        /// Used by the _codeIdParentKey getter, so an unset parent id reads as 0.
        /// </summary>
        private static readonly int codeIdParentKeyDefault = 0;

        const string childId = "ChildId_Key";
        private static readonly int childIdKeyDefault = 0;


        const string PermessionOverlay = "PermessionOverlay_Key";
        private static readonly bool PermessionOverlayKeyDefault = false;

        const string PermessionUsageData = "PermessionUsageData_Key";
        private static readonly bool PermessionUsageDataKeyDefault = false;

        const string PermessionBatteryOptimization = "PermessionBatteryOptimization_Key";
        private static readonly bool PermessionBatteryOptimizationKeyDefault = false;

        const string PermessionRunningBackground = "PermessionRunningBackground_Key";
        private static readonly bool PermessionRunningBackgroundKeyDefault = false;

        const string PermessionDeviceAdmin = "PermessionDeviceAdin_Key";
        private static readonly bool PermessionDeviceAdminKeyDefault = false;

        const string TimeLoock = "TimeLoock_Key";
        private static readonly int TimeLoockKeyDefault = 0;

        const string CreditEarned = "CreditEarned_Key";
        private static readonly int CreditEarnedKeyDefault = 0;

        const string Balance = "Balance_Key";
        private static readonly int BalanceKeyDefault = 0;

        const string PinCodeParent = "PinCodeParent_Key";
        private static readonly int PinCodeParentKeyDefault = 0;

        const string StopBlockPlayStore = "StopBlockPlayStore_Key";
        private static readonly int StopBlockPlayStoreKeyDefault = 0;

        const string NavigationShortcut = "NavigationShortcut_Key";
        private static readonly int NavigationShortcutKeyDefault = 0;

        const string Sizescreen = "SizeScreen_Key";
        private static readonly int SizescreenKeyDefault = 0;

        /// <summary>
        /// CoOffline has no matching default field; its getter supplies 3d inline.
        /// </summary>
        const string CoOffline = "CoOffline_Key";

        /// <summary>
        /// These are the defaults for the numeric coefficients below. Each is returned only while
        /// its key is unset, and a stored value, even 0, replaces it: _CBedTime reads 0.25 on a
        /// fresh install and 0 after _CBedTime = 0.
        /// </summary>
        private const double stepDefaultValue = 30;
        private const double c1DefaultValue = 2;
        private const double c2DefaultValue = 4;
        private const double c3DefaultValue = 8;
        private const double c4DefaultValue = 8;
        private const double coffHolidayDefaultValue = 3;
        private const double coffAutoModeDefaultValue = 1;
        private const double cFunTimeModeDefaultValue = 2;
        private const double cBedTimeDefaultValue = 0.25;
        private const double cWorkTimeDefaultValue = 0.25;
        private const double cNormalTimeDefaultValue = 1;
        private const double alphaDefaultValue = 2;
        private const double betaDefaultValue = 2;

        const string ModeApp = "ModeApp_Key";
        private static readonly string ModeAppKeyDefault = string.Empty;

        /// <summary>
        /// Read by _CoffRevisionMode, which yields 0.17 until a value is stored.
        /// </summary>
        private const double coffRevisionDefaultValue = 0.17;
        #endregion Setting Constants
         
        /// <summary>
        /// Expression-bodied, so CrossSettings.Current is fetched again on every access instead of
        /// being captured once.
        /// </summary>
        private static ISettings Appsettings => CrossSettings.Current;

        /// <summary>
        /// Stored under the key "codeIdParent"; writing 0 stores 0, which then reads back the same
        /// as an unset value.
        /// </summary>
        public static int _codeIdParentKey
        {
            get => Appsettings.GetValueOrDefault(nameof(codeIdParent), codeIdParentKeyDefault);
            set => Appsettings.AddOrUpdateValue(nameof(codeIdParent), value);
        }

        /// <summary>
        /// Stored under the key "childId"; it reads 0 until a child id is stored.
        /// </summary>
        public static int _childIdKey
        {
            get => Appsettings.GetValueOrDefault(nameof(childId), childIdKeyDefault);
            set => Appsettings.AddOrUpdateValue(nameof(childId), value);
        }

        /// <summary>
        /// Each permission flag from here to _PermessionDeviceAdmin reads false until written; only
        /// _PermessionAccessibilityKey uses a literal key, and the rest use nameof identifiers.
        /// </summary>
        public static bool _PermessionOverlayKey
        {
            get => Appsettings.GetValueOrDefault(nameof(PermessionOverlay), false);
            set => Appsettings.AddOrUpdateValue(nameof(PermessionOverlay), value);
        }

        public static bool _PermessionAccessibilityKey
        {
            get => Appsettings.GetValueOrDefault("_PermessionAccessibilityKey", false);
            set => Appsettings.AddOrUpdateValue("_PermessionAccessibilityKey", value);
        }

        public static bool _PermessionUsageData
        {
            get => Appsettings.GetValueOrDefault(nameof(PermessionUsageData), false);
            set => Appsettings.AddOrUpdateValue(nameof(PermessionUsageData), value);
        }

        public static bool _PermessionBatteryOptimization
        {
            get => Appsettings.GetValueOrDefault(nameof(PermessionBatteryOptimization), false);
            set => Appsettings.AddOrUpdateValue(nameof(PermessionBatteryOptimization), value);
        }

        public static bool _PermessionRunningBackground
        {
            get => Appsettings.GetValueOrDefault(nameof(PermessionRunningBackground), false);
            set => Appsettings.AddOrUpdateValue(nameof(PermessionRunningBackground), value);
        }

        public static bool _PermessionDeviceAdmin
        {
            get => Appsettings.GetValueOrDefault(nameof(PermessionDeviceAdmin), false);
            set => Appsettings.AddOrUpdateValue(nameof(PermessionDeviceAdmin), value);
        }

        /// <summary>
        /// _TimeLoock and _CreditEarned are int counters under nameof keys, and both read 0 until
        /// written.
        /// </summary>
        public static int _TimeLoock
        {
            get => Appsettings.GetValueOrDefault(nameof(TimeLoock), TimeLoockKeyDefault);
            set => Appsettings.AddOrUpdateValue(nameof(TimeLoock), value);
        }

        public static int _CreditEarned
        {
            get => Appsettings.GetValueOrDefault(nameof(CreditEarned), CreditEarnedKeyDefault);
            set => Appsettings.AddOrUpdateValue(nameof(CreditEarned), value);
        }

        /// <summary>
        /// Stored as a string, so a PIN with leading zeros keeps them; an unset PIN reads as an
        /// empty string.
        /// </summary>
        public static string _PinCodeParent
        {
            get => Appsettings.GetValueOrDefault(nameof(PinCodeParent), string.Empty);
            set => Appsettings.AddOrUpdateValue(nameof(PinCodeParent), value);
        }

        public static bool _StopBlockPlayStore
        {
            get => Appsettings.GetValueOrDefault(nameof(StopBlockPlayStore), false);
            set => Appsettings.AddOrUpdateValue(nameof(StopBlockPlayStore), value);
        }

        public static bool _StopBlockUninstall
        {
            get => Appsettings.GetValueOrDefault("_StopBlockUninstall", false);
            set => Appsettings.AddOrUpdateValue("_StopBlockUninstall", value);
        }

        public static bool _NavigationShortcut
        {
            get => Appsettings.GetValueOrDefault(nameof(NavigationShortcut), false);
            set => Appsettings.AddOrUpdateValue(nameof(NavigationShortcut), value);
        }

        /// <summary>
        /// A text value that reads as empty when unset.
        /// </summary>
        public static string _Sizescreen
        {
            get => Appsettings.GetValueOrDefault(nameof(Sizescreen), string.Empty);
            set => Appsettings.AddOrUpdateValue(nameof(Sizescreen), value);
        }

        /// <summary>
        /// An unset value reads as 3.0.
        /// </summary>
        public static double _CoOffline
        {
            get => Appsettings.GetValueOrDefault(nameof(CoOffline), 3d);
            set => Appsettings.AddOrUpdateValue(nameof(CoOffline), value);
        }

        /// <summary>
        /// From here on, the coefficient properties use literal keys equal to their property names,
        /// such as "_Step", and fall back to the constants above; _Step reads 30 until written.
        /// </summary>
        public static double _Step
        {
            get => Appsettings.GetValueOrDefault("_Step", stepDefaultValue);
            set => Appsettings.AddOrUpdateValue("_Step", value);
        }

        public static double _C1
        {
            get => Appsettings.GetValueOrDefault("_C1", c1DefaultValue);
            set => Appsettings.AddOrUpdateValue("_C1", value);
        }

        public static double _C2
        {
            get => Appsettings.GetValueOrDefault("_C2", c2DefaultValue);
            set => Appsettings.AddOrUpdateValue("_C2", value);
        }

        public static double _C3
        {
            get => Appsettings.GetValueOrDefault("_C3", c3DefaultValue);
            set => Appsettings.AddOrUpdateValue("_C3", value);
        }

        public static double _C4
        {
            get => Appsettings.GetValueOrDefault("_C4", c4DefaultValue);
            set => Appsettings.AddOrUpdateValue("_C4", value);
        }

        /// <summary>
        /// _CoffHoliday reads 3, _CoffAutoMode 1 and _CFunTimeMode 2 until written, taken from the
        /// constants above.
        /// </summary>
        public static double _CoffHoliday
        {
            get => Appsettings.GetValueOrDefault("_CoffHoliday", coffHolidayDefaultValue);
            set => Appsettings.AddOrUpdateValue("_CoffHoliday", value);
        }

        public static double _CoffAutoMode
        {
            get => Appsettings.GetValueOrDefault("_CoffAutoMode", coffAutoModeDefaultValue);
            set => Appsettings.AddOrUpdateValue("_CoffAutoMode", value);
        }

        public static double _CFunTimeMode
        {
            get => Appsettings.GetValueOrDefault("_CFunTimeMode", cFunTimeModeDefaultValue);
            set => Appsettings.AddOrUpdateValue("_CFunTimeMode", value);
        }

        /// <summary>
        /// _CBedTime and _CWorkTime share the 0.25 default but have separate keys, so changing one
        /// leaves the other as it was.
        /// </summary>
        public static double _CBedTime
        {
            get => Appsettings.GetValueOrDefault("_CBedTime", cBedTimeDefaultValue);
            set => Appsettings.AddOrUpdateValue("_CBedTime", value);
        }

        public static double _CWorkTime
        {
            get => Appsettings.GetValueOrDefault("_CWorkTime", cWorkTimeDefaultValue);
            set => Appsettings.AddOrUpdateValue("_CWorkTime", value);
        }

        public static double _CNormalTime
        {
            get => Appsettings.GetValueOrDefault("_CNormalTime", cNormalTimeDefaultValue);
            set => Appsettings.AddOrUpdateValue("_CNormalTime", value);
        }

        /// <summary>
        /// _Alpha and _Beta are doubles here with a default of 2. StaticList also keeps int Alpha
        /// and Beta starting at 2, and writing to one store does not update the other.
        /// </summary>
        public static double _Alpha
        {
            get => Appsettings.GetValueOrDefault("_Alpha", alphaDefaultValue);
            set => Appsettings.AddOrUpdateValue("_Alpha", value);
        }

        public static double _Beta
        {
            get => Appsettings.GetValueOrDefault("_Beta", betaDefaultValue);
            set => Appsettings.AddOrUpdateValue("_Beta", value);
        }

        /// <summary>
        /// An unset mode reads as string.Empty, through ModeAppKeyDefault.
        /// </summary>
        public static string _ModeApp
        {
            get => Appsettings.GetValueOrDefault(nameof(ModeApp), ModeAppKeyDefault);
            set => Appsettings.AddOrUpdateValue(nameof(ModeApp), value);
        }

        /// <summary>
        /// The default for double is 0.0, and _TimeUseApps and _AverageTotal both use it as their
        /// unset value. It is static but not readonly, so reassigning it would change both
        /// fallbacks.
        /// </summary>
        private static double doubleDefaultValue = default;

        public static double _TimeUseApps
        {
            get => Appsettings.GetValueOrDefault("_TimeUseApps", doubleDefaultValue);
            set => Appsettings.AddOrUpdateValue("_TimeUseApps", value);
        }
        public static double _CoffRevisionMode
        {
            get => Appsettings.GetValueOrDefault("_CoffRevisionMode", coffRevisionDefaultValue);
            set => Appsettings.AddOrUpdateValue("_CoffRevisionMode", value);
        }

        /// <summary>
        /// While the key is unset, the fallback DateTime.Now.ToString() is built on every read, so
        /// two reads return different times and the text follows the device culture's format.
        /// Parsing it back under another culture may fail. Writing a value fixes the result.
        /// </summary>
        public static string _DateStartUseApps
        {
            get => Appsettings.GetValueOrDefault("_DateStartUseApps", System.DateTime.Now.ToString());
            set => Appsettings.AddOrUpdateValue("_DateStartUseApps", value);
        }
        /// <summary>
        /// Uses the same fallback as _DateStartUseApps, so with both dates unset, start and end
        /// read as the current time and the span between them is near zero.
        /// </summary>
        public static string _DateEndUseApps
        {
            get => Appsettings.GetValueOrDefault("_DateEndUseApps", System.DateTime.Now.ToString());
            set => Appsettings.AddOrUpdateValue("_DateEndUseApps", value);
        }

        public static bool _IsUpdatedTimeWon
        {
            get => Appsettings.GetValueOrDefault("_IsUpdatedTimeWon", false);
            set => Appsettings.AddOrUpdateValue("_IsUpdatedTimeWon", value);
        }
        /// <summary>
        /// These four counters share names with internal fields in StaticList but are separate
        /// storage: StaticList._CoinsSpend resets with the process, while this value persists.
        /// </summary>
        public static int _CoinsSpend
        {
            get => Appsettings.GetValueOrDefault("_CoinsSpend", 0);
            set => Appsettings.AddOrUpdateValue("_CoinsSpend", value);
        }
        public static int _TimeSpend
        {
            get => Appsettings.GetValueOrDefault("_TimeSpend", 0);
            set => Appsettings.AddOrUpdateValue("_TimeSpend", value);
        }
        public static int _CoinsWonOffLine
        {
            get => Appsettings.GetValueOrDefault("_CoinsWonOffLine", 0);
            set => Appsettings.AddOrUpdateValue("_CoinsWonOffLine", value);
        }
        public static int _TimeOffLine
        {
            get => Appsettings.GetValueOrDefault("_TimeOffLine", 0);
            set => Appsettings.AddOrUpdateValue("_TimeOffLine", value);
        }
        /// <summary>
        /// _StatusInitSwitch, _IsChildSession, _AppIsSleep and _CanAccessSetting all read false
        /// until written. StaticList has its own AppIsSleep field, which is not tied to this stored
        /// value.
        /// </summary>
        public static bool _StatusInitSwitch
        {
            get => Appsettings.GetValueOrDefault("_StatusInitSwitch", false);
            set => Appsettings.AddOrUpdateValue("_StatusInitSwitch", value);
        }
        public static bool _IsChildSession
        {
            get => Appsettings.GetValueOrDefault("_IsChildSession", false);
            set => Appsettings.AddOrUpdateValue("_IsChildSession", value);
        }
        public static bool _AppIsSleep
        {
            get => Appsettings.GetValueOrDefault("_AppIsSleep", false);
            set => Appsettings.AddOrUpdateValue("_AppIsSleep", value);
        }
        public static bool _CanAccessSetting
        {
            get => Appsettings.GetValueOrDefault("_CanAccessSetting", false);
            set => Appsettings.AddOrUpdateValue("_CanAccessSetting", value);
        }
        /// <summary>
        /// The only flag here that defaults to true, so a fresh install reads true until something
        /// writes false.
        /// </summary>
        public static bool _IsFirstLaunch
        {
            get => Appsettings.GetValueOrDefault("_IsFirstLaunch", true);
            set => Appsettings.AddOrUpdateValue("_IsFirstLaunch", value);
        }

        public static double _AverageTotal
        {
            get => Appsettings.GetValueOrDefault("_AverageTotal", doubleDefaultValue);
            set => Appsettings.AddOrUpdateValue("_AverageTotal", value);
        }

        /// <summary>
        /// _EmailReset, _userNameAuth and _passwordAuth each read as an empty string until written,
        /// so an unset value cannot be told apart from one stored as empty.
        /// </summary>
        public static string _EmailReset
        {
            get => Appsettings.GetValueOrDefault("_EmailReset", string.Empty);
            set => Appsettings.AddOrUpdateValue("_EmailReset", value);
        }

        public static string _userNameAuth
        {
            get => Appsettings.GetValueOrDefault("_userNameAuth", string.Empty);
            set => Appsettings.AddOrUpdateValue("_userNameAuth", value);
        }

        public static string _passwordAuth
        {
            get => Appsettings.GetValueOrDefault("_passwordAuth", string.Empty);
            set => Appsettings.AddOrUpdateValue("_passwordAuth", value);
        }

        /// <summary>
        /// An int key that reads 0 until written, unlike the string-valued _LastLoveMessage that
        /// follows, which reads as empty.
        /// </summary>
        public static int _LastFreeCreditSeenId
        {
            get => Appsettings.GetValueOrDefault("_LastFreeCreditSeenId", 0);
            set => Appsettings.AddOrUpdateValue("_LastFreeCreditSeenId", value);
        }

        public static string _LastLoveMessage
        {
            get => Appsettings.GetValueOrDefault("_LastLoveMessage", string.Empty);
            set => Appsettings.AddOrUpdateValue("_LastLoveMessage", value);
        }
    }
}
