/*
 * Keeps the app's settings in static members and mirrors them into the Xamarin.Forms
 * Application.Current.Properties store, which the platform keeps between runs. The static
 * constructor calls Init on first use of the class. For each key, Init either loads the stored
 * value into its member or, when the key is missing, stores the member's current value. Many keys
 * belong to static fields of the settings view models, AppVoIP or AppStats rather than to this
 * class. Credentials, the access token and serialized user data are kept as StringCipher output
 * under AppConstants.StoragePassPhrase. Save writes the whole set back, the smaller Save* methods
 * write one key each, Reset clears the store and reruns Init, and AppSettingsDesc builds a text
 * listing of the public static properties.
 */
using System;
using System.Reflection;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Xamarin.Forms;
using NLog;

namespace CalbeVio.Helper
{
    /// <summary>
    /// All settings live in static state shared by the whole process. AppSettingsDesc is the only
    /// instance member, so an instance is needed only to call that method.
    /// </summary>
    public class AppSettings
    {
        //App Variables ( theses are only used when app starts for first time)
        public static int LastNotificationApiCalled { get; set; } = 0;
        /// <summary>
        /// Static field and property initializers run in textual order before the body of the
        /// static constructor. Logger and every default below are therefore set by the time Init
        /// runs, and Init can log its own failures.
        /// </summary>
        private static readonly NLog.Logger Logger = NLog.LogManager.GetCurrentClassLogger();
        //App Variables
        public static string DeviceId { get; set; } = AppConstants.DeviceId;
        /// <summary>
        /// Stored as plain text under its own name. AppSettingsDesc leaves it out of its listing.
        /// </summary>
        public static string PhNoWithNickName { get; set; } = String.Empty;
        /// <summary>
        /// Empty only until Init runs. On first run Init assigns a freshly generated upper-case
        /// GUID and stores it.
        /// </summary>
        public static string InstallationId { get; set; } = "";
        /// <summary>
        /// UserName, Password and the Temporal and Session variants hold plain text in memory.
        /// Every write of them to the store in this file goes through StringCipher.Encrypt, and
        /// every read goes through Decrypt.
        /// </summary>
        public static string UserName { get; set; } = "";
        public static string Password { get; set; } = "";
        public static string UserNameTemporal { get; set; } = "";
        public static string PasswordTemporal { get; set; } = "";
        public static string UserNameSession { get; set; } = "";
        /// <summary>
        /// These serialized strings are encrypted the same way as the credentials. Save writes all
        /// of them except UserPlanSerialized, which only SaveUserPlan writes back once its key
        /// exists.
        /// </summary>
        public static string AccessTokenSerialized { get; set; } = "";
        public static string UserInfoSerialized { get; set; } = "";
        public static string UserPlanSerialized { get; set; } = "";
        public static string SIPRegistrationProfileSerialized { get; set; } = "";
        public static string VirtualNumbersSerialized { get; set; } = "";
        /// <summary>
        /// Persisted as a plain bool under the key "RememberMe" and hidden from AppSettingsDesc.
        /// </summary>
        public static bool RememberMe { get; set; } = false;
        /// <summary>
        /// A field, not a property, so AppSettingsDesc never lists it. Init loads it, but Save does
        /// not write it; SaveLastUpdateId is the method that stores a changed value.
        /// </summary>
        public static int MessageLastUpdateId = 0;
        /// <summary>
        /// Init and Save persist AppSettingsPageViewModel.appTestMode under the key "appTestMode",
        /// not this property. The same holds for the flags below that share a name with a
        /// view-model field.
        /// </summary>
        public static bool AppTestMode { get; set; } = false;
        public static bool AppDeveloperMode { get; set; } = false;
        /// <summary>
        /// A field that stays at DateTime.MinValue until Init loads a stored value. Nothing in this
        /// file converts the value to UTC; it is stored and returned exactly as assigned.
        /// </summary>
        public static DateTime UTCLastAPIAuthRefreshTime = DateTime.MinValue;

        public static bool Animations { get; set; } = false;
        public static string RunVersion { get; set; } = "0.0.0.0";
        public static string PreviousVersion { get; set; } = "0.0.0.0";
        /// <summary>
        /// Held as text and handed to SaveLogConfigDetails during Save, alongside the installation
        /// id.
        /// </summary>
        public static string LogLevel { get; set; } = "Trace";
        public static bool LogToFile { get; set; } = false;
        public static string Test { get; set; } = "test";
        public static bool IgnoreContactIgnores { get; set; } = false;
        public static string ActivePublicNumber { get; set; } = "";
        public static string ActivePublicNumberNickName { get; set; } = "";
        /// <summary>
        /// CallDirectoryExtensionEnabled, VoIPEnabled, SMSEnabled, TDMEnabled, ForceSIPUDP,
        /// ToastsEnabled and IgnoreContactIgnores are not persisted by this file. Init and Save use
        /// the similarly named static fields of the settings view models instead.
        /// </summary>
        public static bool CallDirectoryExtensionEnabled { get; set; } = false;
        public static string DevicePhoneNumber { get; set; } = "";
        public static bool VoIPEnabled { get; set; } = true;
        public static bool SMSEnabled { get; set; } = true;
        /// <summary>
        /// Evaluated once at type initialization: true when the device idiom is Phone and false on
        /// tablets and other idioms.
        /// </summary>
        public static bool TDMEnabled { get; set; } = Device.Idiom == TargetIdiom.Phone;
        public static bool ForceSIPUDP { get; set; } = true;
        public static bool ToastsEnabled { get; set; } = true;
        /// <summary>
        /// DialingFromRegion, Errortone, Whoosh1, PushType and PushSandBox are not read from or
        /// written to the store in this file.
        /// </summary>
        public static string DialingFromRegion { get; set; } = "US";
        public static string LastCheckedLocation { get; set; } = "";
        /// <summary>
        /// Tone names are stored as text. UpdateRunOverrides upper-cases their first letter, so a
        /// stored "whoosh1" comes back as "Whoosh1".
        /// </summary>
        public static string OutTexttone { get; set; } = "Whoosh1";
        public static string InTexttone { get; set; } = "Definite";
        public static string Ringtone { get; set; } = "Ring1";
        public static string Errortone { get; set; } = "out_of_bounds";
        public static double SoundsVolume { get; set; } = 1;
        /// <summary>
        /// Chosen once at type initialization: "apns" when the runtime platform is iOS, "gcm" for
        /// every other platform.
        /// </summary>
        public static string PushType { get; set; } = Xamarin.Forms.Device.RuntimePlatform == Xamarin.Forms.Device.iOS ? "apns" : "gcm";
        public static string Whoosh1 { get; set; } = "whoosh1";
        public static bool PushSandBox { get; set; } = false;
        public static bool UseBravetoAPIStage { get; set; } = false;

        /// <summary>
        /// Runs once, before the first access to any static member, and loads the stored settings
        /// through Init. Application.Current must already exist at that moment. If it does not, the
        /// exception from the first Properties access is caught and logged in Init, and every
        /// member keeps its initializer default.
        /// </summary>
        static AppSettings()
        {
            Init();
        }

        /// <summary>
        /// Syncs each setting with the store using one pattern: an existing key is converted back
        /// to the member's type, and a missing key is filled with the member's current value. Keys
        /// come from nameof, which drops the type, so nameof(AppVoIP.OutputVolumeScaling) gives
        /// "OutputVolumeScaling". Save and the Save* methods use literal strings that must equal
        /// these names, or reads and writes would hit different entries.
        /// </summary>
        public static bool Init()
        {
            bool ret = false;
            // All steps share this one try block. If any key fails to convert, for example a
            // stored value that Convert.ToBoolean cannot parse, the remaining steps are skipped.
            // Later members then keep their defaults, no save is started, and Init returns false.
            try
            {
                //Common properties
                if (Application.Current.Properties.ContainsKey(nameof(DeviceId)))
                    DeviceId = Application.Current.Properties[nameof(DeviceId)].ToString();
                else
                    Application.Current.Properties[nameof(DeviceId)] = DeviceId;

                // On first run the key is missing, so a new GUID is generated, upper-cased to 36
                // characters in 8-4-4-4-12 hex groups, and assigned to both the property and the
                // store in one chained assignment. Later runs reuse the stored value, so it stays
                // stable until Reset clears the store.
                if (Application.Current.Properties.ContainsKey(nameof(InstallationId)))
                    InstallationId = Application.Current.Properties[nameof(InstallationId)].ToString();
                else
                    Application.Current.Properties[nameof(InstallationId)] = InstallationId = Guid.NewGuid().ToString().ToUpper();

                // The stored string is decrypted with AppConstants.StoragePassPhrase. On first run
                // the in-memory value is encrypted before being stored, so any new writer of this
                // key must also encrypt, or the next Decrypt will receive plain text.
                if (Application.Current.Properties.ContainsKey(nameof(UserName)))
                    UserName = StringCipher.Decrypt((Application.Current.Properties[nameof(UserName)]).ToString(), AppConstants.StoragePassPhrase); //Login Name
                else
                    Application.Current.Properties[nameof(UserName)] = StringCipher.Encrypt(UserName, AppConstants.StoragePassPhrase);

                if (Application.Current.Properties.ContainsKey(nameof(UserNameTemporal)))
                    UserNameTemporal = StringCipher.Decrypt((Application.Current.Properties[nameof(UserNameTemporal)]).ToString(), AppConstants.StoragePassPhrase); //Login Name Temporal
                else
                    Application.Current.Properties[nameof(UserNameTemporal)] = StringCipher.Encrypt(UserNameTemporal, AppConstants.StoragePassPhrase);

                if (Application.Current.Properties.ContainsKey(nameof(PasswordTemporal)))
                    PasswordTemporal = StringCipher.Decrypt((Application.Current.Properties[nameof(PasswordTemporal)]).ToString(), AppConstants.StoragePassPhrase); //Login Password Temporal
                else
                    Application.Current.Properties[nameof(PasswordTemporal)] = StringCipher.Encrypt(PasswordTemporal, AppConstants.StoragePassPhrase);

                if (Application.Current.Properties.ContainsKey(nameof(Password)))
                    Password = StringCipher.Decrypt((Application.Current.Properties[nameof(Password)]).ToString(), AppConstants.StoragePassPhrase); //Login Password
                else
                    Application.Current.Properties[nameof(Password)] = StringCipher.Encrypt(Password, AppConstants.StoragePassPhrase);

                if (Application.Current.Properties.ContainsKey(nameof(UserNameSession)))
                    UserNameSession = StringCipher.Decrypt((Application.Current.Properties[nameof(UserNameSession)]).ToString(), AppConstants.StoragePassPhrase); //Login Name
                else
                    Application.Current.Properties[nameof(UserNameSession)] = StringCipher.Encrypt(UserNameSession, AppConstants.StoragePassPhrase);

                // This key backs a public static field of AppSettingsPageViewModel, and nameof
                // makes the key just "appTestMode". Such view-model fields get their stored values
                // from here, so they hold stored values only after AppSettings has been touched
                // once.
                if (Application.Current.Properties.ContainsKey(nameof(CalbeVio.ViewModels.Settings.AppSettingsPageViewModel.appTestMode)))
                    CalbeVio.ViewModels.Settings.AppSettingsPageViewModel.appTestMode = Convert.ToBoolean(Application.Current.Properties[nameof(CalbeVio.ViewModels.Settings.AppSettingsPageViewModel.appTestMode)]);
                else
                    Application.Current.Properties[nameof(CalbeVio.ViewModels.Settings.AppSettingsPageViewModel.appTestMode)] = CalbeVio.ViewModels.Settings.AppSettingsPageViewModel.appTestMode;

                if (Application.Current.Properties.ContainsKey(nameof(AppDeveloperMode)))
                    AppDeveloperMode = Convert.ToBoolean(Application.Current.Properties[nameof(AppDeveloperMode)]);
                else
                    Application.Current.Properties[nameof(AppDeveloperMode)] = AppDeveloperMode;

                if (Application.Current.Properties.ContainsKey(nameof(CalbeVio.ViewModels.Settings.TestSettingsPageViewModel.useBravetoAPIStage)))
                    CalbeVio.ViewModels.Settings.TestSettingsPageViewModel.useBravetoAPIStage = Convert.ToBoolean(Application.Current.Properties[nameof(CalbeVio.ViewModels.Settings.TestSettingsPageViewModel.useBravetoAPIStage)]);
                else
                    Application.Current.Properties[nameof(CalbeVio.ViewModels.Settings.TestSettingsPageViewModel.useBravetoAPIStage)] = CalbeVio.ViewModels.Settings.TestSettingsPageViewModel.useBravetoAPIStage;

                if (Application.Current.Properties.ContainsKey(nameof(CalbeVio.ViewModels.Settings.AppSettingsPageViewModel.autoLogin)))
                    CalbeVio.ViewModels.Settings.AppSettingsPageViewModel.autoLogin = Convert.ToBoolean(Application.Current.Properties[nameof(CalbeVio.ViewModels.Settings.AppSettingsPageViewModel.autoLogin)]);
                else
                    Application.Current.Properties[nameof(CalbeVio.ViewModels.Settings.AppSettingsPageViewModel.autoLogin)] = CalbeVio.ViewModels.Settings.AppSettingsPageViewModel.autoLogin;

                if (Application.Current.Properties.ContainsKey(nameof(RememberMe)))
                    RememberMe = Convert.ToBoolean(Application.Current.Properties[nameof(RememberMe)]);
                else
                    Application.Current.Properties[nameof(RememberMe)] = RememberMe;

                if (Application.Current.Properties.ContainsKey(nameof(CalbeVio.ViewModels.Settings.AppSettingsPageViewModel.deleteConfirmations)))
                    CalbeVio.ViewModels.Settings.AppSettingsPageViewModel.deleteConfirmations = Convert.ToBoolean(Application.Current.Properties[nameof(CalbeVio.ViewModels.Settings.AppSettingsPageViewModel.deleteConfirmations)]);
                else
                    Application.Current.Properties[nameof(CalbeVio.ViewModels.Settings.AppSettingsPageViewModel.deleteConfirmations)] = CalbeVio.ViewModels.Settings.AppSettingsPageViewModel.deleteConfirmations;

                if (Application.Current.Properties.ContainsKey(nameof(Animations)))
                    Animations = Convert.ToBoolean(Application.Current.Properties[nameof(Animations)]);
                else
                    Application.Current.Properties[nameof(Animations)] = Animations;

                if (Application.Current.Properties.ContainsKey(nameof(CalbeVio.ViewModels.Settings.AppSettingsPageViewModel.vibrate)))
                    CalbeVio.ViewModels.Settings.AppSettingsPageViewModel.vibrate = Convert.ToBoolean(Application.Current.Properties[nameof(CalbeVio.ViewModels.Settings.AppSettingsPageViewModel.vibrate)]);
                else
                    Application.Current.Properties[nameof(CalbeVio.ViewModels.Settings.AppSettingsPageViewModel.vibrate)] = CalbeVio.ViewModels.Settings.AppSettingsPageViewModel.vibrate;

                if (Application.Current.Properties.ContainsKey(nameof(CalbeVio.ViewModels.Settings.AppSettingsPageViewModel.touchTone)))
                    CalbeVio.ViewModels.Settings.AppSettingsPageViewModel.touchTone = Convert.ToBoolean(Application.Current.Properties[nameof(CalbeVio.ViewModels.Settings.AppSettingsPageViewModel.touchTone)]);
                else
                    Application.Current.Properties[nameof(CalbeVio.ViewModels.Settings.AppSettingsPageViewModel.touchTone)] = CalbeVio.ViewModels.Settings.AppSettingsPageViewModel.touchTone;

                if (Application.Current.Properties.ContainsKey(nameof(CalbeVio.ViewModels.Settings.TestSettingsPageViewModel.pushSandBox)))
                    CalbeVio.ViewModels.Settings.TestSettingsPageViewModel.pushSandBox = Convert.ToBoolean(Application.Current.Properties[nameof(CalbeVio.ViewModels.Settings.TestSettingsPageViewModel.pushSandBox)]);
                else
                    Application.Current.Properties[nameof(CalbeVio.ViewModels.Settings.TestSettingsPageViewModel.pushSandBox)] = CalbeVio.ViewModels.Settings.TestSettingsPageViewModel.pushSandBox;

                // Versions are read back with ToString, so any stored object becomes its text form
                // without validation.
                if (Application.Current.Properties.ContainsKey(nameof(PreviousVersion)))
                    PreviousVersion = (Application.Current.Properties[nameof(PreviousVersion)]).ToString();
                else
                    Application.Current.Properties[nameof(PreviousVersion)] = PreviousVersion;

                if (Application.Current.Properties.ContainsKey(nameof(RunVersion)))
                    RunVersion = (Application.Current.Properties[nameof(RunVersion)]).ToString();
                else
                    Application.Current.Properties[nameof(RunVersion)] = RunVersion;

                // Stored and loaded as text. No check is made that the loaded text names a log
                // level.
                if (Application.Current.Properties.ContainsKey(nameof(LogLevel)))
                    LogLevel = Application.Current.Properties[nameof(LogLevel)].ToString();
                else
                    Application.Current.Properties[nameof(LogLevel)] = LogLevel.ToString();

                if (Application.Current.Properties.ContainsKey(nameof(CalbeVio.ViewModels.Settings.TestSettingsPageViewModel.logToFile)))
                    CalbeVio.ViewModels.Settings.TestSettingsPageViewModel.logToFile = Convert.ToBoolean(Application.Current.Properties[nameof(CalbeVio.ViewModels.Settings.TestSettingsPageViewModel.logToFile)]);
                else
                    Application.Current.Properties[nameof(CalbeVio.ViewModels.Settings.TestSettingsPageViewModel.logToFile)] = CalbeVio.ViewModels.Settings.TestSettingsPageViewModel.logToFile;

                if (Application.Current.Properties.ContainsKey(nameof(CalbeVio.ViewModels.Settings.AppSettingsPageViewModel.useContacts)))
                    CalbeVio.ViewModels.Settings.AppSettingsPageViewModel.useContacts = Convert.ToBoolean(Application.Current.Properties[nameof(CalbeVio.ViewModels.Settings.AppSettingsPageViewModel.useContacts)]);
                else
                    Application.Current.Properties[nameof(CalbeVio.ViewModels.Settings.AppSettingsPageViewModel.useContacts)] = CalbeVio.ViewModels.Settings.AppSettingsPageViewModel.useContacts;

                if (Application.Current.Properties.ContainsKey(nameof(CalbeVio.ViewModels.Settings.DeveloperSettingsPageViewModel.ignoreContactIgnores)))
                    CalbeVio.ViewModels.Settings.DeveloperSettingsPageViewModel.ignoreContactIgnores = Convert.ToBoolean(Application.Current.Properties[nameof(CalbeVio.ViewModels.Settings.DeveloperSettingsPageViewModel.ignoreContactIgnores)]);
                else
                    Application.Current.Properties[nameof(CalbeVio.ViewModels.Settings.DeveloperSettingsPageViewModel.ignoreContactIgnores)] = CalbeVio.ViewModels.Settings.DeveloperSettingsPageViewModel.ignoreContactIgnores;

                if (Application.Current.Properties.ContainsKey(nameof(Test)))
                    Test = (Application.Current.Properties[nameof(Test)]).ToString();
                else
                    Application.Current.Properties[nameof(Test)] = Test;

                if (Application.Current.Properties.ContainsKey(nameof(ActivePublicNumber)))
                    ActivePublicNumber = (Application.Current.Properties[nameof(ActivePublicNumber)]).ToString();
                else
                    Application.Current.Properties[nameof(ActivePublicNumber)] = ActivePublicNumber;

                if (Application.Current.Properties.ContainsKey(nameof(ActivePublicNumberNickName)))
                    ActivePublicNumberNickName = (Application.Current.Properties[nameof(ActivePublicNumberNickName)]).ToString();
                else
                    Application.Current.Properties[nameof(ActivePublicNumberNickName)] = ActivePublicNumberNickName;

                if (Application.Current.Properties.ContainsKey(nameof(CalbeVio.ViewModels.Settings.TestSettingsPageViewModel.sMSEnabled)))
                    CalbeVio.ViewModels.Settings.TestSettingsPageViewModel.sMSEnabled = Convert.ToBoolean(Application.Current.Properties[nameof(CalbeVio.ViewModels.Settings.TestSettingsPageViewModel.sMSEnabled)]);
                else
                    Application.Current.Properties[nameof(CalbeVio.ViewModels.Settings.TestSettingsPageViewModel.sMSEnabled)] = CalbeVio.ViewModels.Settings.TestSettingsPageViewModel.sMSEnabled;

                if (Application.Current.Properties.ContainsKey(nameof(CalbeVio.ViewModels.Settings.TestSettingsPageViewModel.tDMEnabled)))
                    CalbeVio.ViewModels.Settings.TestSettingsPageViewModel.tDMEnabled = Convert.ToBoolean(Application.Current.Properties[nameof(CalbeVio.ViewModels.Settings.TestSettingsPageViewModel.tDMEnabled)]);
                else
                    Application.Current.Properties[nameof(CalbeVio.ViewModels.Settings.TestSettingsPageViewModel.tDMEnabled)] = CalbeVio.ViewModels.Settings.TestSettingsPageViewModel.tDMEnabled;

                if (Application.Current.Properties.ContainsKey(nameof(CalbeVio.ViewModels.Settings.AppSettingsPageViewModel.voipDefault)))
                    CalbeVio.ViewModels.Settings.AppSettingsPageViewModel.voipDefault = Convert.ToBoolean(Application.Current.Properties[nameof(CalbeVio.ViewModels.Settings.AppSettingsPageViewModel.voipDefault)]);
                else
                    Application.Current.Properties[nameof(CalbeVio.ViewModels.Settings.AppSettingsPageViewModel.voipDefault)] = CalbeVio.ViewModels.Settings.AppSettingsPageViewModel.voipDefault;

                if (Application.Current.Properties.ContainsKey(nameof(CalbeVio.ViewModels.Settings.DeveloperSettingsPageViewModel.toastsEnabled)))
                    CalbeVio.ViewModels.Settings.DeveloperSettingsPageViewModel.toastsEnabled = Convert.ToBoolean(Application.Current.Properties[nameof(CalbeVio.ViewModels.Settings.DeveloperSettingsPageViewModel.toastsEnabled)]);
                else
                    Application.Current.Properties[nameof(CalbeVio.ViewModels.Settings.DeveloperSettingsPageViewModel.toastsEnabled)] = CalbeVio.ViewModels.Settings.DeveloperSettingsPageViewModel.toastsEnabled;

                if (Application.Current.Properties.ContainsKey(nameof(CalbeVio.ViewModels.Settings.DeveloperSettingsPageViewModel.callDirectoryExtensionEnabled)))
                    CalbeVio.ViewModels.Settings.DeveloperSettingsPageViewModel.callDirectoryExtensionEnabled = Convert.ToBoolean(Application.Current.Properties[nameof(CalbeVio.ViewModels.Settings.DeveloperSettingsPageViewModel.callDirectoryExtensionEnabled)]);
                else
                    Application.Current.Properties[nameof(CalbeVio.ViewModels.Settings.DeveloperSettingsPageViewModel.callDirectoryExtensionEnabled)] = CalbeVio.ViewModels.Settings.DeveloperSettingsPageViewModel.callDirectoryExtensionEnabled;

                if (Application.Current.Properties.ContainsKey(nameof(CalbeVio.ViewModels.Settings.AppSettingsPageViewModel.addVumbersToContacts)))
                    CalbeVio.ViewModels.Settings.AppSettingsPageViewModel.addVumbersToContacts = Convert.ToBoolean(Application.Current.Properties[nameof(CalbeVio.ViewModels.Settings.AppSettingsPageViewModel.addVumbersToContacts)]);
                else
                    Application.Current.Properties[nameof(CalbeVio.ViewModels.Settings.AppSettingsPageViewModel.addVumbersToContacts)] = CalbeVio.ViewModels.Settings.AppSettingsPageViewModel.addVumbersToContacts;

                if (Application.Current.Properties.ContainsKey(nameof(DevicePhoneNumber)))
                    DevicePhoneNumber = (Application.Current.Properties[nameof(DevicePhoneNumber)]).ToString();
                else
                    Application.Current.Properties[nameof(DevicePhoneNumber)] = DevicePhoneNumber;

                if (Application.Current.Properties.ContainsKey(nameof(CalbeVio.ViewModels.Settings.TestSettingsPageViewModel.voIPEnabled)))
                    CalbeVio.ViewModels.Settings.TestSettingsPageViewModel.voIPEnabled = Convert.ToBoolean(Application.Current.Properties[nameof(CalbeVio.ViewModels.Settings.TestSettingsPageViewModel.voIPEnabled)]);
                else
                    Application.Current.Properties[nameof(CalbeVio.ViewModels.Settings.TestSettingsPageViewModel.voIPEnabled)] = CalbeVio.ViewModels.Settings.TestSettingsPageViewModel.voIPEnabled;

                if (Application.Current.Properties.ContainsKey(nameof(CalbeVio.ViewModels.Settings.TestSettingsPageViewModel.forceSIPUDP)))
                    CalbeVio.ViewModels.Settings.TestSettingsPageViewModel.forceSIPUDP = Convert.ToBoolean(Application.Current.Properties[nameof(CalbeVio.ViewModels.Settings.TestSettingsPageViewModel.forceSIPUDP)]);
                else
                    Application.Current.Properties[nameof(CalbeVio.ViewModels.Settings.TestSettingsPageViewModel.forceSIPUDP)] = CalbeVio.ViewModels.Settings.TestSettingsPageViewModel.forceSIPUDP;

                if (Application.Current.Properties.ContainsKey(nameof(CalbeVio.ViewModels.Settings.TestSettingsPageViewModel.sIPIPV6Default)))
                    CalbeVio.ViewModels.Settings.TestSettingsPageViewModel.sIPIPV6Default = Convert.ToBoolean(Application.Current.Properties[nameof(CalbeVio.ViewModels.Settings.TestSettingsPageViewModel.sIPIPV6Default)]);
                else
                    Application.Current.Properties[nameof(CalbeVio.ViewModels.Settings.TestSettingsPageViewModel.sIPIPV6Default)] = CalbeVio.ViewModels.Settings.TestSettingsPageViewModel.sIPIPV6Default;

                if (Application.Current.Properties.ContainsKey(nameof(CalbeVio.ViewModels.Settings.AppSettingsPageViewModel.callConfirmations)))
                    CalbeVio.ViewModels.Settings.AppSettingsPageViewModel.callConfirmations = Convert.ToBoolean(Application.Current.Properties[nameof(CalbeVio.ViewModels.Settings.AppSettingsPageViewModel.callConfirmations)]);
                else
                    Application.Current.Properties[nameof(CalbeVio.ViewModels.Settings.AppSettingsPageViewModel.callConfirmations)] = CalbeVio.ViewModels.Settings.AppSettingsPageViewModel.callConfirmations;

                if (Application.Current.Properties.ContainsKey(nameof(OutTexttone)))
                    OutTexttone = (Application.Current.Properties[nameof(OutTexttone)]).ToString();
                else
                    Application.Current.Properties[nameof(OutTexttone)] = OutTexttone;

                if (Application.Current.Properties.ContainsKey(nameof(InTexttone)))
                    InTexttone = (Application.Current.Properties[nameof(InTexttone)]).ToString();
                else
                    Application.Current.Properties[nameof(InTexttone)] = InTexttone;

                if (Application.Current.Properties.ContainsKey(nameof(Ringtone)))
                    Ringtone = (Application.Current.Properties[nameof(Ringtone)]).ToString();
                else
                    Application.Current.Properties[nameof(Ringtone)] = Ringtone;

                if (Application.Current.Properties.ContainsKey(nameof(SoundsVolume)))
                    SoundsVolume = Convert.ToDouble(Application.Current.Properties[nameof(SoundsVolume)]);
                else
                    Application.Current.Properties[nameof(SoundsVolume)] = SoundsVolume;

                // AudioDeviceLayer and OutputVolumeScaling live on AppVoIP and are stored as ints,
                // read back through Convert.ToInt32.
                if (Application.Current.Properties.ContainsKey(nameof(AppVoIP.AudioDeviceLayer)))
                    AppVoIP.AudioDeviceLayer = Convert.ToInt32(Application.Current.Properties[nameof(AppVoIP.AudioDeviceLayer)]);
                else
                    Application.Current.Properties[nameof(AppVoIP.AudioDeviceLayer)] = AppVoIP.AudioDeviceLayer;

                // The vad, cng, aec, agc and ans switches are static fields of
                // VoipSettingsPageViewModel, persisted under their own lowercase names.
                if (Application.Current.Properties.ContainsKey(nameof(CalbeVio.ViewModels.Settings.VoipSettingsPageViewModel.vad)))
                    CalbeVio.ViewModels.Settings.VoipSettingsPageViewModel.vad = Convert.ToBoolean(Application.Current.Properties[nameof(CalbeVio.ViewModels.Settings.VoipSettingsPageViewModel.vad)]);
                else
                    Application.Current.Properties[nameof(CalbeVio.ViewModels.Settings.VoipSettingsPageViewModel.vad)] = CalbeVio.ViewModels.Settings.VoipSettingsPageViewModel.vad;

                if (Application.Current.Properties.ContainsKey(nameof(CalbeVio.ViewModels.Settings.VoipSettingsPageViewModel.cng)))
                    CalbeVio.ViewModels.Settings.VoipSettingsPageViewModel.cng = Convert.ToBoolean(Application.Current.Properties[nameof(CalbeVio.ViewModels.Settings.VoipSettingsPageViewModel.cng)]);
                else
                    Application.Current.Properties[nameof(CalbeVio.ViewModels.Settings.VoipSettingsPageViewModel.cng)] = CalbeVio.ViewModels.Settings.VoipSettingsPageViewModel.cng;

                if (Application.Current.Properties.ContainsKey(nameof(CalbeVio.ViewModels.Settings.VoipSettingsPageViewModel.aec)))
                    CalbeVio.ViewModels.Settings.VoipSettingsPageViewModel.aec = Convert.ToBoolean(Application.Current.Properties[nameof(CalbeVio.ViewModels.Settings.VoipSettingsPageViewModel.aec)]);
                else
                    Application.Current.Properties[nameof(CalbeVio.ViewModels.Settings.VoipSettingsPageViewModel.aec)] = CalbeVio.ViewModels.Settings.VoipSettingsPageViewModel.aec;

                if (Application.Current.Properties.ContainsKey(nameof(CalbeVio.ViewModels.Settings.VoipSettingsPageViewModel.agc)))
                    CalbeVio.ViewModels.Settings.VoipSettingsPageViewModel.agc = Convert.ToBoolean(Application.Current.Properties[nameof(CalbeVio.ViewModels.Settings.VoipSettingsPageViewModel.agc)]);
                else
                    Application.Current.Properties[nameof(CalbeVio.ViewModels.Settings.VoipSettingsPageViewModel.agc)] = CalbeVio.ViewModels.Settings.VoipSettingsPageViewModel.agc;

                if (Application.Current.Properties.ContainsKey(nameof(CalbeVio.ViewModels.Settings.VoipSettingsPageViewModel.ans)))
                    CalbeVio.ViewModels.Settings.VoipSettingsPageViewModel.ans = Convert.ToBoolean(Application.Current.Properties[nameof(CalbeVio.ViewModels.Settings.VoipSettingsPageViewModel.ans)]);
                else
                    Application.Current.Properties[nameof(CalbeVio.ViewModels.Settings.VoipSettingsPageViewModel.ans)] = CalbeVio.ViewModels.Settings.VoipSettingsPageViewModel.ans;

                if (Application.Current.Properties.ContainsKey(nameof(AppVoIP.OutputVolumeScaling)))
                    AppVoIP.OutputVolumeScaling = Convert.ToInt32(Application.Current.Properties[nameof(AppVoIP.OutputVolumeScaling)]);
                else
                    Application.Current.Properties[nameof(AppVoIP.OutputVolumeScaling)] = AppVoIP.OutputVolumeScaling;

                // The run counter is incremented while loading. A stored 4 sets AppStats.RunCount
                // to 5, but the store still holds 4 until Save writes "RunCount". On first run the
                // current value is stored with no increment.
                if (Application.Current.Properties.ContainsKey(nameof(AppStats.RunCount)))
                    AppStats.RunCount = Convert.ToInt32(Application.Current.Properties[nameof(AppStats.RunCount)]) + 1;
                else
                    Application.Current.Properties[nameof(AppStats.RunCount)] = AppStats.RunCount;

                // LastUpdateId and ErrorCount on AppStats are loaded without change and persisted
                // again by Save.
                if (Application.Current.Properties.ContainsKey(nameof(AppStats.LastUpdateId)))
                    AppStats.LastUpdateId = Convert.ToInt32(Application.Current.Properties[nameof(AppStats.LastUpdateId)]);
                else
                    Application.Current.Properties[nameof(AppStats.LastUpdateId)] = AppStats.LastUpdateId;

                if (Application.Current.Properties.ContainsKey(nameof(AppStats.ErrorCount)))
                    AppStats.ErrorCount = Convert.ToInt32(Application.Current.Properties[nameof(AppStats.ErrorCount)]);
                else
                    Application.Current.Properties[nameof(AppStats.ErrorCount)] = AppStats.ErrorCount;

                if (Application.Current.Properties.ContainsKey(nameof(AppStats.LastRunAppVersion)))
                    AppStats.LastRunAppVersion = Application.Current.Properties[nameof(AppStats.LastRunAppVersion)].ToString();
                else
                    Application.Current.Properties[nameof(AppStats.LastRunAppVersion)] = AppStats.LastRunAppVersion;

                // Loaded here, but a changed value reaches the store only through
                // SaveLastUpdateId.
                if (Application.Current.Properties.ContainsKey(nameof(MessageLastUpdateId)))
                    MessageLastUpdateId = Convert.ToInt32(Application.Current.Properties[nameof(MessageLastUpdateId)]);
                else
                    Application.Current.Properties[nameof(MessageLastUpdateId)] = MessageLastUpdateId;

                if (Application.Current.Properties.ContainsKey(nameof(PhNoWithNickName)))
                    PhNoWithNickName = Application.Current.Properties[nameof(PhNoWithNickName)].ToString();
                else
                    Application.Current.Properties[nameof(PhNoWithNickName)] = PhNoWithNickName;

                // The serialized token, user info, plan, SIP profile and virtual numbers follow
                // the same decrypt-on-load, encrypt-on-store rule as the credentials.
                if (Application.Current.Properties.ContainsKey(nameof(AccessTokenSerialized)))
                    AccessTokenSerialized = StringCipher.Decrypt((Application.Current.Properties[nameof(AccessTokenSerialized)]).ToString(), AppConstants.StoragePassPhrase);
                else
                    Application.Current.Properties[nameof(AccessTokenSerialized)] = StringCipher.Encrypt(AccessTokenSerialized, AppConstants.StoragePassPhrase);

                if (Application.Current.Properties.ContainsKey(nameof(UserInfoSerialized)))
                    UserInfoSerialized = StringCipher.Decrypt((Application.Current.Properties[nameof(UserInfoSerialized)]).ToString(), AppConstants.StoragePassPhrase);
                else
                    Application.Current.Properties[nameof(UserInfoSerialized)] = StringCipher.Encrypt(UserInfoSerialized, AppConstants.StoragePassPhrase);

                if (Application.Current.Properties.ContainsKey(nameof(UserPlanSerialized)))
                    UserPlanSerialized = StringCipher.Decrypt((Application.Current.Properties[nameof(UserPlanSerialized)]).ToString(), AppConstants.StoragePassPhrase);
                else
                    Application.Current.Properties[nameof(UserPlanSerialized)] = StringCipher.Encrypt(UserPlanSerialized, AppConstants.StoragePassPhrase);

                if (Application.Current.Properties.ContainsKey(nameof(SIPRegistrationProfileSerialized)))
                    SIPRegistrationProfileSerialized = StringCipher.Decrypt((Application.Current.Properties[nameof(SIPRegistrationProfileSerialized)]).ToString(), AppConstants.StoragePassPhrase);
                else
                    Application.Current.Properties[nameof(SIPRegistrationProfileSerialized)] = StringCipher.Encrypt(SIPRegistrationProfileSerialized, AppConstants.StoragePassPhrase);

                if (Application.Current.Properties.ContainsKey(nameof(VirtualNumbersSerialized)))
                    VirtualNumbersSerialized = StringCipher.Decrypt((Application.Current.Properties[nameof(VirtualNumbersSerialized)]).ToString(), AppConstants.StoragePassPhrase);
                else
                    Application.Current.Properties[nameof(VirtualNumbersSerialized)] = StringCipher.Encrypt(VirtualNumbersSerialized, AppConstants.StoragePassPhrase);

                // The stored object is already a DateTime, so Convert.ToDateTime returns it
                // unchanged. On first run DateTime.MinValue is stored.
                if (Application.Current.Properties.ContainsKey(nameof(UTCLastAPIAuthRefreshTime)))
                    UTCLastAPIAuthRefreshTime = Convert.ToDateTime(Application.Current.Properties[nameof(UTCLastAPIAuthRefreshTime)]);
                else
                    Application.Current.Properties[nameof(UTCLastAPIAuthRefreshTime)] = Convert.ToDateTime(UTCLastAPIAuthRefreshTime);

                if (Application.Current.Properties.ContainsKey(nameof(LastCheckedLocation)))
                    LastCheckedLocation = Application.Current.Properties[nameof(LastCheckedLocation)].ToString();
                else
                    Application.Current.Properties[nameof(LastCheckedLocation)] = LastCheckedLocation;

                // The localhost URL and its switch are test settings on TestSettingsPageViewModel.
                // The URL is kept as text with no format check.
                if (Application.Current.Properties.ContainsKey(nameof(CalbeVio.ViewModels.Settings.TestSettingsPageViewModel.strLocalHostURL)))
                    CalbeVio.ViewModels.Settings.TestSettingsPageViewModel.strLocalHostURL = Application.Current.Properties[nameof(CalbeVio.ViewModels.Settings.TestSettingsPageViewModel.strLocalHostURL)].ToString();
                else
                    Application.Current.Properties[nameof(CalbeVio.ViewModels.Settings.TestSettingsPageViewModel.strLocalHostURL)] = CalbeVio.ViewModels.Settings.TestSettingsPageViewModel.strLocalHostURL;

                if (Application.Current.Properties.ContainsKey(nameof(CalbeVio.ViewModels.Settings.TestSettingsPageViewModel.useBravetoApiLocalHost)))
                    CalbeVio.ViewModels.Settings.TestSettingsPageViewModel.useBravetoApiLocalHost = Convert.ToBoolean(Application.Current.Properties[nameof(CalbeVio.ViewModels.Settings.TestSettingsPageViewModel.useBravetoApiLocalHost)]);
                else
                    Application.Current.Properties[nameof(CalbeVio.ViewModels.Settings.TestSettingsPageViewModel.useBravetoApiLocalHost)] = CalbeVio.ViewModels.Settings.TestSettingsPageViewModel.useBravetoApiLocalHost;


                // Init is synchronous and runs from the static constructor, so the save is started
                // without await. The returned task is not observed here.
                Application.Current.SavePropertiesAsync();
                // Set only after every key has been processed; the save may still be in progress.
                ret = true;
            }
            catch (Exception ex)
            {
                // Failures are logged and not rethrown, so a failure in the static constructor
                // path never stops the type from initializing.
                Logger.Error(ex);
            }
            return ret;
        }

        /// <summary>
        /// Applies fixed corrections to loaded settings and persists them: it capitalizes the first
        /// letter of the three tone names and turns the staging API switch off. An InTexttone of
        /// "definite" becomes "Definite", and a name that already starts upper case is unchanged.
        /// An empty tone name makes Substring(0, 1) throw ArgumentOutOfRangeException, which is
        /// caught, so the staging override and the save are skipped and false is returned.
        /// </summary>
        public static async Task<bool> UpdateRunOverrides()
        {
            bool ret = false;

            try
            {
                // Writes an empty Debug entry, which shows in the log that the method was entered.
                Logger.Debug("");
                {
                    InTexttone = InTexttone.Substring(0, 1).ToUpper() + InTexttone.Substring(1);
                    OutTexttone = OutTexttone.Substring(0, 1).ToUpper() + OutTexttone.Substring(1);
                    Ringtone = Ringtone.Substring(0, 1).ToUpper() + Ringtone.Substring(1);
                }
                {
                    // Sets the view-model field and its stored key together, so the override
                    // survives the next Init. The literal key equals
                    // nameof(TestSettingsPageViewModel.useBravetoAPIStage).
                    CalbeVio.ViewModels.Settings.TestSettingsPageViewModel.useBravetoAPIStage = false;
                    Application.Current.Properties["useBravetoAPIStage"] = CalbeVio.ViewModels.Settings.TestSettingsPageViewModel.useBravetoAPIStage;
                }


                // Awaited here, so true is returned only after the save task completes without
                // throwing.
                await Application.Current.SavePropertiesAsync();
                ret = true;
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
            return ret;
        }

        /// <summary>
        /// Writes a Debug entry and awaits a save of the current store without changing any
        /// setting. Exceptions are logged, and ret keeps its initial value false on every path.
        /// </summary>
        public static async Task<bool> UpgradeRunOverrides()
        {
            bool ret = false;

            try
            {
                Logger.Debug("");

                await Application.Current.SavePropertiesAsync();
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
            return ret;
        }

        /// <summary>
        /// Stores DevicePhoneNumber as plain text under the key Init reads. Being async void,
        /// callers cannot await it or observe errors, and failures are only logged here.
        /// </summary>
        public static async void SavePhoneNumber()
        {
            try
            {
                {
                    // The literal key must match nameof(DevicePhoneNumber) used in Init.
                    Application.Current.Properties["DevicePhoneNumber"] = DevicePhoneNumber;
                }
                await Application.Current.SavePropertiesAsync();
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        /// <summary>
        /// Stores MessageLastUpdateId, which Save leaves out. This is the only method here that
        /// writes a changed value for that key.
        /// </summary>
        public static async void SaveLastUpdateId()
        {
            try
            {
                {
                    // The int is stored boxed, and Init reads it back with Convert.ToInt32.
                    Application.Current.Properties["MessageLastUpdateId"] = MessageLastUpdateId;
                }
                await Application.Current.SavePropertiesAsync();
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        /// <summary>
        /// Stores UserPlanSerialized, which Save leaves out. It encrypts the value the same way
        /// Init expects to decrypt it.
        /// </summary>
        public static async void SaveUserPlan()
        {
            try
            {
                {
                    // Encrypted with the same pass phrase as in Init, so the next Decrypt of this
                    // key succeeds.
                    Application.Current.Properties["UserPlanSerialized"] = StringCipher.Encrypt(UserPlanSerialized, AppConstants.StoragePassPhrase);
                }
                await Application.Current.SavePropertiesAsync();
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        // save app settings-should be called mostly when app state is changing
        // the value stored in memory should be saved 
        public static async Task<bool> Save()
        {
            // Writes every persisted setting from memory to the store and awaits the save. A new
            // setting needs both an Init block and a line here using the same key text. If any
            // step throws, later keys and the save are skipped and false is returned, but entries
            // already assigned stay in the in-memory Properties dictionary.
            bool ret = false;
            try
            {
                // Common App properties 
                {
                    // Writes AppConstants.DeviceId rather than the DeviceId property, so a stored
                    // id that Init loaded is replaced by the constant.
                    Application.Current.Properties["DeviceId"] = AppConstants.DeviceId;
                    Application.Current.Properties["InstallationId"] = InstallationId;
                    // Credentials are encrypted again on every save, matching the Decrypt calls in
                    // Init.
                    Application.Current.Properties["UserName"] = StringCipher.Encrypt(UserName, AppConstants.StoragePassPhrase);
                    Application.Current.Properties["Password"] = StringCipher.Encrypt(Password, AppConstants.StoragePassPhrase);
                    Application.Current.Properties["UserNameTemporal"] = StringCipher.Encrypt(UserNameTemporal, AppConstants.StoragePassPhrase);
                    Application.Current.Properties["PasswordTemporal"] = StringCipher.Encrypt(PasswordTemporal, AppConstants.StoragePassPhrase);
                    Application.Current.Properties["UserNameSession"] = StringCipher.Encrypt(UserNameSession, AppConstants.StoragePassPhrase);

                    // View-model fields are written under their lowercase field names, the same
                    // text nameof produced in Init.
                    Application.Current.Properties["appTestMode"] = CalbeVio.ViewModels.Settings.AppSettingsPageViewModel.appTestMode;
                    Application.Current.Properties["AppDeveloperMode"] = AppDeveloperMode;
                    Application.Current.Properties["useBravetoAPIStage"] = CalbeVio.ViewModels.Settings.TestSettingsPageViewModel.useBravetoAPIStage;
                    Application.Current.Properties["autoLogin"] = CalbeVio.ViewModels.Settings.AppSettingsPageViewModel.autoLogin;
                    Application.Current.Properties["RememberMe"] = RememberMe;
                    Application.Current.Properties["deleteConfirmations"] = CalbeVio.ViewModels.Settings.AppSettingsPageViewModel.deleteConfirmations;
                    Application.Current.Properties["Animations"] = Animations;
                    Application.Current.Properties["vibrate"] = CalbeVio.ViewModels.Settings.AppSettingsPageViewModel.vibrate;
                    Application.Current.Properties["touchTone"] = CalbeVio.ViewModels.Settings.AppSettingsPageViewModel.touchTone;
                    Application.Current.Properties["pushSandBox"] = CalbeVio.ViewModels.Settings.TestSettingsPageViewModel.pushSandBox;

                    Application.Current.Properties["PreviousVersion"] = PreviousVersion;
                    Application.Current.Properties["RunVersion"] = RunVersion;
                    Application.Current.Properties["LogLevel"] = LogLevel;
                    Application.Current.Properties["logToFile"] = CalbeVio.ViewModels.Settings.TestSettingsPageViewModel.logToFile;
                    Application.Current.Properties["useContacts"] = CalbeVio.ViewModels.Settings.AppSettingsPageViewModel.useContacts;
                    Application.Current.Properties["ignoreContactIgnores"] = CalbeVio.ViewModels.Settings.DeveloperSettingsPageViewModel.ignoreContactIgnores;
                    Application.Current.Properties["Test"] = Test;
                    Application.Current.Properties["ActivePublicNumber"] = ActivePublicNumber;
                    Application.Current.Properties["ActivePublicNumberNickName"] = ActivePublicNumberNickName;
                    Application.Current.Properties["useBravetoApiLocalHost"] = CalbeVio.ViewModels.Settings.TestSettingsPageViewModel.useBravetoApiLocalHost;
                    Application.Current.Properties["strLocalHostURL"] = CalbeVio.ViewModels.Settings.TestSettingsPageViewModel.strLocalHostURL;
                    Application.Current.Properties["DevicePhoneNumber"] = DevicePhoneNumber;
                    Application.Current.Properties["sMSEnabled"] = CalbeVio.ViewModels.Settings.TestSettingsPageViewModel.sMSEnabled;
                    Application.Current.Properties["tDMEnabled"] = CalbeVio.ViewModels.Settings.TestSettingsPageViewModel.tDMEnabled;
                    Application.Current.Properties["voipDefault"] = CalbeVio.ViewModels.Settings.AppSettingsPageViewModel.voipDefault;
                    Application.Current.Properties["toastsEnabled"] = CalbeVio.ViewModels.Settings.DeveloperSettingsPageViewModel.toastsEnabled;
                    Application.Current.Properties["callDirectoryExtensionEnabled"] = CalbeVio.ViewModels.Settings.DeveloperSettingsPageViewModel.callDirectoryExtensionEnabled;
                    Application.Current.Properties["addVumbersToContacts"] = CalbeVio.ViewModels.Settings.AppSettingsPageViewModel.addVumbersToContacts;
                    Application.Current.Properties["voIPEnabled"] = CalbeVio.ViewModels.Settings.TestSettingsPageViewModel.voIPEnabled;
                    Application.Current.Properties["forceSIPUDP"] = CalbeVio.ViewModels.Settings.TestSettingsPageViewModel.forceSIPUDP;
                    Application.Current.Properties["sIPIPV6Default"] = CalbeVio.ViewModels.Settings.TestSettingsPageViewModel.sIPIPV6Default;
                    Application.Current.Properties["callConfirmations"] = CalbeVio.ViewModels.Settings.AppSettingsPageViewModel.callConfirmations;
                    Application.Current.Properties["OutTexttone"] = OutTexttone;
                    Application.Current.Properties["InTexttone"] = InTexttone;
                    Application.Current.Properties["Ringtone"] = Ringtone;
                    Application.Current.Properties["SoundsVolume"] = SoundsVolume;
                    // The two AppVoIP ints are written as boxed values for Convert.ToInt32 to read
                    // back.
                    Application.Current.Properties["OutputVolumeScaling"] = AppVoIP.OutputVolumeScaling;
                    Application.Current.Properties["AudioDeviceLayer"] = AppVoIP.AudioDeviceLayer;
                    Application.Current.Properties["vad"] = CalbeVio.ViewModels.Settings.VoipSettingsPageViewModel.vad;
                    Application.Current.Properties["cng"] = CalbeVio.ViewModels.Settings.VoipSettingsPageViewModel.cng;
                    Application.Current.Properties["aec"] = CalbeVio.ViewModels.Settings.VoipSettingsPageViewModel.aec;
                    Application.Current.Properties["agc"] = CalbeVio.ViewModels.Settings.VoipSettingsPageViewModel.agc;
                    Application.Current.Properties["ans"] = CalbeVio.ViewModels.Settings.VoipSettingsPageViewModel.ans;
                    // Makes durable the run count that Init incremented in memory.
                    Application.Current.Properties["RunCount"] = AppStats.RunCount;
                    Application.Current.Properties["ErrorCount"] = AppStats.ErrorCount;
                    Application.Current.Properties["LastUpdateId"] = AppStats.LastUpdateId;
                    Application.Current.Properties["LastRunAppVersion"] = AppStats.LastRunAppVersion;
                    Application.Current.Properties["PhNoWithNickName"] = PhNoWithNickName;
                    // UserPlanSerialized is not in this group; only SaveUserPlan stores it.
                    Application.Current.Properties["AccessTokenSerialized"] = StringCipher.Encrypt(AccessTokenSerialized, AppConstants.StoragePassPhrase);
                    Application.Current.Properties["UserInfoSerialized"] = StringCipher.Encrypt(UserInfoSerialized, AppConstants.StoragePassPhrase);
                    Application.Current.Properties["SIPRegistrationProfileSerialized"] = StringCipher.Encrypt(SIPRegistrationProfileSerialized, AppConstants.StoragePassPhrase);
                    Application.Current.Properties["VirtualNumbersSerialized"] = StringCipher.Encrypt(VirtualNumbersSerialized, AppConstants.StoragePassPhrase);
                    Application.Current.Properties["UTCLastAPIAuthRefreshTime"] = UTCLastAPIAuthRefreshTime;
                    // Before the save, SaveLogConfigDetails receives the log level, the
                    // installation id, the account number (or null when the user object is
                    // missing) and the "UserNameTemporal" entry. At that point that entry holds
                    // the encrypted text assigned a few lines above, not the plain user name.
                    Application.Current.Properties["LastCheckedLocation"] = LastCheckedLocation;

                    //others
                    App.Instance.oUtils.SaveLogConfigDetails(CalbeVio.Helper.AppSettings.LogLevel, AppSettings.InstallationId,
                        App.Instance?.BravetoAPI?.oUser?.accountNo.ToString(), (Application.Current.Properties["UserNameTemporal"]).ToString());

                }
                // Awaited, so ret becomes true only after the whole set has been saved.
                await Application.Current.SavePropertiesAsync();
                ret = true;
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
            return ret;            
        }

        /// <summary>
        /// Empties the store, saves the empty state, then runs Init again.
        /// </summary>
        public async static Task<bool> Reset()
        {
            // Init finds no keys, so it writes back the current in-memory values rather than
            // initializer defaults. InstallationId is the exception: it gets a new GUID. RunCount
            // is stored without an increment. Init's result is not checked, so true is returned
            // once the clear and save succeed.
            bool ret = false;
            try
            {
                // clear all the properties
                Application.Current.Properties.Clear();

                // save changes
                await Application.Current.SavePropertiesAsync();

                //Initialize All again
                Init();

                ret = true;
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
            return ret;
        }

        /// <summary>
        /// Builds a newline-separated "Name: value" listing of the public static properties.
        /// Properties whose lowercase name contains any of the listed fragments are skipped.
        /// </summary>
        public string AppSettingsDesc()
        {
            string s = null;
            try
            {
                //Reflection is bit slower, but this list is generted only when user opens app-settings page, so no issues..
                var st = typeof(AppSettings);
                // Only properties are returned, so fields such as MessageLastUpdateId and
                // UTCLastAPIAuthRefreshTime, and settings held in view models, do not appear.
                // Reflection does not guarantee the order of the properties.
                var pps = st.GetProperties(BindingFlags.Public | BindingFlags.Static);
                foreach (var pp in pps)
                {
                    // Matching uses Contains on the lowercase name. So "username" also hides
                    // UserNameTemporal and UserNameSession, "password" hides PasswordTemporal, and
                    // "activepublicnumber" hides ActivePublicNumberNickName.
                    if (!pp.Name.ToLower().Contains("accesstokenserialized") &&
                        !pp.Name.ToLower().Contains("userinfoserialized") &&
                        !pp.Name.ToLower().Contains("userplanserialized") &&
                        !pp.Name.ToLower().Contains("sipregistrationprofileserialized") &&
                        !pp.Name.ToLower().Contains("virtualnumbersserialized") &&
                        !pp.Name.ToLower().Contains("utclastapiauthrefreshtime") &&
                        !pp.Name.ToLower().Contains("username") &&
                        !pp.Name.ToLower().Contains("password") &&
                        !pp.Name.ToLower().Contains("usernamesession") &&
                        !pp.Name.ToLower().Contains("phnowithnickname") &&
                        !pp.Name.ToLower().Contains("rememberme") &&
                        !pp.Name.ToLower().Contains("activepublicnumber") &&
                        !pp.Name.ToLower().Contains("activepublicnumbernickname")
                        )
                    {
                        // The target passed to GetValue is ignored for static properties. Because
                        // s starts null and concatenation treats null as empty, the text begins
                        // with a newline, as in "\nLastNotificationApiCalled: 0\nDeviceId: …". A
                        // property holding null makes ToString throw; the exception is caught
                        // below, and the lines built so far are returned.
                        s += "\n" + pp.Name + ": " + (pp.GetValue(this, null)).ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
            // Returns null when no property passes the filter or when an exception occurs before
            // the first line is appended.
            return s;
        }
    }
}
