// Stand-in for Android.Content.Res (Resources, AssetManager, AssetFileDescriptor, ColorStateList) and the app's resource
// ids (Mono.Android): ids are the app's generated Resource class (found by its Xamarin.Android.Build.Tasks GeneratedCode
// attribute); layouts and assets are files shipped with the app (Resources/layout/NAME.xml and Assets/PATH beside the
// app's assembly, or embedded resources ending in those paths). The screen is a phone of 411x891 dp at density 2.625.
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Android.Runtime;
using Android.Util;

namespace Android.Content.Res
{
    public class Resources : Java.Lang.Object
    {
        internal static readonly Resources App = new Resources();

        internal Resources() { }

        /// <summary>1080x2340 pixels at density 2.625 (420 dpi): 411x891 dp.</summary>
        public DisplayMetrics DisplayMetrics { get; } = DisplayMetrics.Phone();

        public Configuration Configuration { get; } = new Configuration();

        /// <summary>The id of "[package:]type/name" (or name with defType), 0 when the app defines none.</summary>
        public int GetIdentifier(string name, string defType, string defPackage)
        {
            if (string.IsNullOrEmpty(name)) return 0;
            string type = defType, entry = name;
            int colon = entry.IndexOf(':');
            string package = colon >= 0 ? entry.Substring(0, colon) : defPackage;
            if (colon >= 0) entry = entry.Substring(colon + 1);
            int slash = entry.IndexOf('/');
            if (slash >= 0) { type = entry.Substring(0, slash); entry = entry.Substring(slash + 1); }
            // Any name in the android package gives 0 here, where Android returns the framework's
            // id; a package other than android is ignored and the app's ids are searched.
            if (package == "android" || type == null) return 0;
            return AppResources.IdOf(type, entry);
        }

        public string GetResourceEntryName(int resid) => AppResources.NameOf(resid, out _) ?? throw new NotFoundException("Unable to find resource ID #0x" + resid.ToString("x"));

        public class NotFoundException : Java.Lang.RuntimeException
        {
            public NotFoundException() { }
            public NotFoundException(string name) : base(name) { }
        }
    }

    public sealed class Configuration : Java.Lang.Object
    {
        public int ScreenWidthDp { get; set; } = 411;
        public int ScreenHeightDp { get; set; } = 891;
        public int DensityDpi { get; set; } = 420;
        public float FontScale { get; set; } = 1f;
    }

    public class ColorStateList : Java.Lang.Object
    {
        ColorStateList(int color) { DefaultColor = color; }
        public int DefaultColor { get; }
        public static ColorStateList ValueOf(Android.Graphics.Color color) => new ColorStateList(color.ToArgb());
    }

    /// <summary>The app's assets (Assets/ beside the app's assembly, or embedded resources ending in Assets.PATH).</summary>
    public sealed class AssetManager : Java.Lang.Object
    {
        internal static readonly AssetManager Instance = new AssetManager();

        AssetManager() { }

        internal static string FindFile(string fileName)
        {
            foreach (var dir in AppResources.SearchFolders())
            {
                var p = Path.Combine(dir, "Assets", fileName.Replace('/', Path.DirectorySeparatorChar));
                if (File.Exists(p)) return p;
            }
            return null;
        }

        public Stream Open(string fileName)
        {
            var file = FindFile(fileName);
            if (file != null) return File.OpenRead(file);
            var embedded = AppResources.OpenEmbedded("Assets." + fileName.Replace('/', '.'));
            return embedded ?? throw new Java.IO.FileNotFoundException(fileName);
        }

        public AssetFileDescriptor OpenFd(string fileName)
        {
            // Only files on disk are found, so an asset that Open reads from an embedded resource
            // makes OpenFd throw FileNotFoundException; Android's openFd opens any uncompressed
            // asset.
            var file = FindFile(fileName) ?? throw new Java.IO.FileNotFoundException(fileName);
            return new AssetFileDescriptor(new Java.IO.FileDescriptor(file), 0, new FileInfo(file).Length);
        }

        public string[] List(string path)
        {
            var names = new SortedSet<string>();
            foreach (var dir in AppResources.SearchFolders())
            {
                var p = Path.Combine(dir, "Assets", path.Replace('/', Path.DirectorySeparatorChar));
                if (Directory.Exists(p))
                    foreach (var e in Directory.EnumerateFileSystemEntries(p)) names.Add(Path.GetFileName(e));
            }
            return names.ToArray();
        }
    }

    public class AssetFileDescriptor : Java.Lang.Object
    {
        internal AssetFileDescriptor(Java.IO.FileDescriptor fd, long start, long length) { FileDescriptor = fd; StartOffset = start; Length = length; }
        public Java.IO.FileDescriptor FileDescriptor { get; }
        public long StartOffset { get; }
        public long Length { get; }
        /// <summary>
        /// Does nothing here; Android's Close closes the underlying file descriptor.
        /// </summary>
        public void Close() { }
    }

    /// <summary>The app's resource ids (its generated Resource class) and resource files.</summary>
    internal static class AppResources
    {
        static readonly object Gate = new object();
        static Type resourceClass;
        static Dictionary<int, (string Type, string Name)> byId;
        static Dictionary<(string, string), int> byName;
        static int nextGenerated = 0x7f0f0000;

        internal static void Use(Assembly appAssembly)
        {
            var t = FindResourceClass(appAssembly);
            if (t == null) return;
            lock (Gate) { resourceClass = t; byId = null; byName = null; }
        }

        static Type FindResourceClass(Assembly a)
        {
            try
            {
                return a.GetTypes().FirstOrDefault(t => t.Name == "Resource" && !t.IsNested
                    && t.GetCustomAttribute<GeneratedCodeAttribute>()?.Tool == "Xamarin.Android.Build.Tasks");
            }
            catch (ReflectionTypeLoadException) { return null; }
        }

        internal static Type ResourceClass
        {
            get
            {
                lock (Gate)
                {
                    if (resourceClass != null) return resourceClass;
                    foreach (var a in AppDomain.CurrentDomain.GetAssemblies())
                    {
                        if (a.IsDynamic || a == typeof(AppResources).Assembly) continue;
                        var t = FindResourceClass(a);
                        if (t != null) return resourceClass = t;
                    }
                    return null;
                }
            }
        }

        static void EnsureMaps()
        {
            var rc = ResourceClass;
            lock (Gate)
            {
                if (byId != null) return;
                byId = new Dictionary<int, (string, string)>();
                byName = new Dictionary<(string, string), int>();
                if (rc == null) return;
                foreach (var nested in rc.GetNestedTypes())
                {
                    var type = nested.Name.ToLowerInvariant();
                    foreach (var f in nested.GetFields(BindingFlags.Public | BindingFlags.Static))
                    {
                        if (f.FieldType != typeof(int)) continue;
                        var id = (int)f.GetValue(null);
                        byId[id] = (type, f.Name);
                        byName[(type, f.Name)] = id;
                    }
                }
            }
        }

        internal static int IdOf(string type, string name)
        {
            EnsureMaps();
            lock (Gate) return byName.TryGetValue((type, name), out var id) ? id : 0;
        }

        /// <summary>The id of an id name used in a layout: the app's Resource.Id value, else one made for it.</summary>
        internal static int IdForLayout(string name)
        {
            // Made ids count up from 0x7f0f0001 and are kept for later lookups by name or id; on
            // Android every layout id is already in the generated Resource.Id class.
            EnsureMaps();
            lock (Gate)
            {
                if (byName.TryGetValue(("id", name), out var id)) return id;
                id = ++nextGenerated;
                byName[("id", name)] = id;
                byId[id] = ("id", name);
                return id;
            }
        }

        internal static string NameOf(int id, out string type)
        {
            EnsureMaps();
            lock (Gate)
            {
                if (byId.TryGetValue(id, out var e)) { type = e.Type; return e.Name; }
                type = null;
                return null;
            }
        }

        internal static IEnumerable<string> SearchFolders()
        {
            var seen = new HashSet<string>();
            var rc = ResourceClass;
            var list = new List<string>();
            if (rc != null && !string.IsNullOrEmpty(rc.Assembly.Location)) list.Add(Path.GetDirectoryName(rc.Assembly.Location));
            list.Add(AppContext.BaseDirectory);
            list.Add(Directory.GetCurrentDirectory());
            foreach (var d in list)
                if (d != null && seen.Add(Path.GetFullPath(d))) yield return d;
        }

        internal static Stream OpenEmbedded(string suffix)
        {
            var rc = ResourceClass;
            if (rc == null) return null;
            var name = rc.Assembly.GetManifestResourceNames()
                .FirstOrDefault(n => n.EndsWith(suffix, StringComparison.OrdinalIgnoreCase));
            return name == null ? null : rc.Assembly.GetManifestResourceStream(name);
        }

        /// <summary>The XML text of layout NAME, or null.</summary>
        internal static string LayoutXml(string name)
        {
            foreach (var dir in SearchFolders())
            {
                var p = Path.Combine(dir, "Resources", "layout", name + ".xml");
                if (File.Exists(p)) return File.ReadAllText(p);
            }
            using var s = OpenEmbedded("layout." + name + ".xml");
            if (s == null) return null;
            using var r = new StreamReader(s);
            return r.ReadToEnd();
        }
    }
}

namespace Android.Runtime
{
    public static class ResourceIdManager
    {
        /// <summary>Called by the app's generated Resource class: makes it the source of resource ids.</summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void UpdateIdValues() => Android.Content.Res.AppResources.Use(Assembly.GetCallingAssembly());
    }
}
