// Stand-in for Android.OS (Mono.Android): Build (API 33 phone), PowerManager, Environment, Binder, Handler/Looper.
using System;
using System.IO;
using Android.Runtime;
using DeviceHub;

namespace Android.OS
{
    public enum BuildVersionCodes
    {
        Base = 1,
        Kitkat = 19,
        KitkatWatch = 20,
        Lollipop = 21,
        LollipopMr1 = 22,
        M = 23,
        N = 24,
        NMr1 = 25,
        O = 26,
        OMr1 = 27,
        P = 28,
        Q = 29,
        R = 30,
        S = 31,
        SV2 = 32,
        Tiramisu = 33,
    }

    public static class Build
    {
        public static string Manufacturer => "Google";
        public static string Model => "Pixel 6";
        public static string Brand => "google";
        public static string Device => "oriole";

        public static class VERSION
        {
            /// <summary>Android 13 (API 33).</summary>
            public static BuildVersionCodes SdkInt => BuildVersionCodes.Tiramisu;
            public static string Release => "13";
        }
    }

    public interface IBinder : IJavaObject
    {
    }

    public class Binder : Java.Lang.Object, IBinder
    {
        public Binder() { }
    }

    public class RemoteException : Java.Lang.Exception
    {
        public RemoteException(string message) : base(message) { }
    }

    [Flags]
    public enum WakeLockFlags
    {
        Partial = 1,
        ScreenDim = 6,
        ScreenBright = 10,
        Full = 26,
        AcquireCausesWakeup = 0x10000000,
        OnAfterRelease = 0x20000000,
    }

    public class PowerManager : Java.Lang.Object
    {
        internal PowerManager() { }

        /// <summary>The device stand-in's screen is always on.</summary>
        public bool IsInteractive => true;
        public bool IsScreenOn => true;

        /// <summary>
        /// The level and flags are ignored and any value is accepted, where Android rejects an
        /// unknown wake lock level with an IllegalArgumentException.
        /// </summary>
        public WakeLock NewWakeLock(WakeLockFlags levelAndFlags, string tag) => new WakeLock(tag);

        public sealed class WakeLock : Java.Lang.Object
        {
            int count;
            internal WakeLock(string tag) { Tag = tag; }
            internal string Tag { get; }
            public bool IsHeld => count > 0;
            public void Acquire() => count++;
            /// <summary>
            /// The timeout is ignored, so the lock stays held until Release; Android releases a
            /// lock acquired with a timeout by itself once the timeout passes.
            /// </summary>
            public void Acquire(long timeout) => count++;
            public void Release()
            {
                if (count == 0) throw new Java.Lang.RuntimeException("WakeLock under-locked " + Tag);
                count--;
            }
        }
    }

    public static class Environment
    {
        public const string DirectoryDownloads = "Download";
        public const string DirectoryPictures = "Pictures";
        public const string DirectoryMusic = "Music";
        public const string DirectoryDocuments = "Documents";

        /// <summary>Shared storage: the storage folder inside the device's data folder.</summary>
        public static Java.IO.File ExternalStorageDirectory => Java.IO.File.InDataFolder("storage");

        public static Java.IO.File GetExternalStoragePublicDirectory(string type) => Java.IO.File.InDataFolder(Path.Combine("storage", type ?? ""));
    }

    public sealed class Looper : Java.Lang.Object
    {
        Looper() { }
        public static Looper MainLooper { get; } = new Looper();
        /// <summary>
        /// Always the main looper, from any thread; Android returns null on a thread that has no
        /// looper.
        /// </summary>
        public static Looper MyLooper() => MainLooper;
    }

    public class Handler : Java.Lang.Object
    {
        public Handler() { }
        /// <summary>
        /// The looper is ignored and every handler posts to the app's main thread, which matches
        /// Android only for the main looper.
        /// </summary>
        public Handler(Looper looper) { }
        public bool Post(Action action)
        {
            Android.App.MainThread.Post(action);
            return true;
        }
        public bool PostDelayed(Action action, long delayMillis)
        {
            System.Threading.Tasks.Task.Delay(TimeSpan.FromMilliseconds(delayMillis)).ContinueWith(_ => Android.App.MainThread.Post(action));
            return true;
        }
    }
}

namespace Android.Content.PM
{
    public enum ScreenOrientation
    {
        Unspecified = -1,
        Landscape = 0,
        Portrait = 1,
        User = 2,
        Behind = 3,
        Sensor = 4,
        Nosensor = 5,
        SensorLandscape = 6,
        SensorPortrait = 7,
        FullSensor = 10,
        Locked = 14,
    }

    [Flags]
    public enum ConfigChanges
    {
        Mcc = 1,
        Mnc = 2,
        Locale = 4,
        Touchscreen = 8,
        Keyboard = 16,
        KeyboardHidden = 32,
        Navigation = 64,
        Orientation = 128,
        ScreenLayout = 256,
        UiMode = 512,
        ScreenSize = 1024,
        SmallestScreenSize = 2048,
        Density = 4096,
        LayoutDirection = 8192,
        FontScale = 1073741824,
    }

    public enum LaunchMode
    {
        Multiple = 0,
        SingleTop = 1,
        SingleTask = 2,
        SingleInstance = 3,
    }

    public enum Permission
    {
        Denied = -1,
        Granted = 0,
    }
}

namespace Android.Annotation
{
    [AttributeUsage(AttributeTargets.All, AllowMultiple = false)]
    public sealed class TargetApiAttribute : Attribute
    {
        public int Value { get; set; }
    }
}

namespace Android
{
    public sealed class Manifest
    {
        public static class Permission
        {
            public const string BluetoothConnect = "android.permission.BLUETOOTH_CONNECT";
            public const string BluetoothScan = "android.permission.BLUETOOTH_SCAN";
            public const string CallPhone = "android.permission.CALL_PHONE";
            public const string PostNotifications = "android.permission.POST_NOTIFICATIONS";
            public const string ReadContacts = "android.permission.READ_CONTACTS";
            public const string ReadPhoneState = "android.permission.READ_PHONE_STATE";
            public const string RecordAudio = "android.permission.RECORD_AUDIO";
            public const string WriteContacts = "android.permission.WRITE_CONTACTS";
        }
    }
}

namespace Android.Telephony
{
    public class TelephonyManager : Java.Lang.Object
    {
        internal TelephonyManager() { }
        /// <summary>The phone is on a US network with a US SIM.</summary>
        public string NetworkCountryIso => "us";
        public string SimCountryIso => "us";
        public string NetworkOperatorName => "T-Mobile";
    }
}

namespace Java.IO
{
    [Register("java/io/File", DoNotGenerateAcw = true)]
    public class File : Java.Lang.Object
    {
        public File(string pathname) { Path = pathname ?? throw new ArgumentNullException(nameof(pathname)); }
        /// <summary>
        /// When child is an absolute path, Path.Combine keeps only the child, so ("/a", "/b") gives
        /// "/b", whereas Java's File joins them into "/a/b".
        /// </summary>
        public File(string parent, string child) : this(System.IO.Path.Combine(parent ?? "", child)) { }
        public File(File parent, string child) : this(System.IO.Path.Combine(parent?.Path ?? "", child)) { }

        /// <summary>A folder inside the device's data folder (made if missing).</summary>
        internal static File InDataFolder(string relative)
        {
            var p = Phone.PathOf(relative);
            Directory.CreateDirectory(p);
            return new File(p);
        }

        public string Path { get; }
        public string AbsolutePath => System.IO.Path.GetFullPath(Path);
        public string Name => System.IO.Path.GetFileName(Path.TrimEnd('/'));
        public string Parent => System.IO.Path.GetDirectoryName(Path);
        public bool Exists() => System.IO.File.Exists(Path) || Directory.Exists(Path);
        public bool IsDirectory => Directory.Exists(Path);
        public bool IsFile => System.IO.File.Exists(Path);
        public long Length() => System.IO.File.Exists(Path) ? new FileInfo(Path).Length : 0;
        public bool Mkdirs() { if (Directory.Exists(Path)) return false; Directory.CreateDirectory(Path); return true; }
        public bool Delete()
        {
            if (System.IO.File.Exists(Path)) { System.IO.File.Delete(Path); return true; }
            if (Directory.Exists(Path) && Directory.GetFileSystemEntries(Path).Length == 0) { Directory.Delete(Path); return true; }
            return false;
        }
        /// <summary>True when the file exists (its permissions are not modelled).</summary>
        public bool SetReadable(bool readable) => Exists();
        public override string ToString() => Path;
    }

    public sealed class FileDescriptor : Java.Lang.Object
    {
        internal FileDescriptor(string path) { Path = path; }
        internal string Path { get; }
        /// <summary>
        /// True whenever a file exists at the path, while Java's Valid reports whether the
        /// descriptor is still open.
        /// </summary>
        public bool Valid() => System.IO.File.Exists(Path);
    }

    public class IOException : Java.Lang.Exception
    {
        public IOException() { }
        public IOException(string message) : base(message) { }
    }

    public class FileNotFoundException : IOException
    {
        public FileNotFoundException(string message) : base(message) { }
    }
}

namespace Java.Util
{
    public sealed class Locale : Java.Lang.Object
    {
        Locale(string language, string country) { Language = language; Country = country; }
        /// <summary>The phone's locale: en_US.</summary>
        public static Locale Default { get; } = new Locale("en", "US");
        public string Language { get; }
        public string Country { get; }
        public override string ToString() => Language + "_" + Country;
    }
}

namespace Java.Lang
{
    public class IllegalArgumentException : RuntimeException
    {
        public IllegalArgumentException() { }
        public IllegalArgumentException(string message) : base(message) { }
    }

    public class IllegalStateException : RuntimeException
    {
        public IllegalStateException() { }
        public IllegalStateException(string message) : base(message) { }
    }

    public class IndexOutOfBoundsException : RuntimeException
    {
        public IndexOutOfBoundsException() { }
        public IndexOutOfBoundsException(string message) : base(message) { }
    }
}
