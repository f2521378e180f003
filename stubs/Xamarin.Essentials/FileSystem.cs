// Stand-in for Xamarin.Essentials' FileSystem.AppDataDirectory and the file types the app passes around (FileBase, FileResult,
// ReadOnlyFile, ShareFile): the app's private files live in a folder under the device's data folder.
using System;
using System.IO;
using DeviceHub;

namespace Xamarin.Essentials
{
    public static class FileSystem
    {
        /// <summary>The app's private files: "files" under the device's data folder (created on demand).</summary>
        public static string AppDataDirectory
        {
            get
            {
                var dir = Path.Combine(Phone.DataFolder, "files");
                Directory.CreateDirectory(dir);
                return dir;
            }
        }
    }

    public class FileBase
    {
        public FileBase(string fullPath)
        {
            if (fullPath == null) throw new ArgumentNullException(nameof(fullPath));
            if (string.IsNullOrWhiteSpace(fullPath)) throw new ArgumentException("The file path cannot be an empty string.", nameof(fullPath));
            if (string.IsNullOrWhiteSpace(Path.GetFileName(fullPath))) throw new ArgumentException("The file path must be a file path.", nameof(fullPath));
            FullPath = fullPath;
        }

        public string FullPath { get; }

        public string FileName => Path.GetFileName(FullPath);
    }

    public class FileResult : FileBase
    {
        public FileResult(string fullPath) : base(fullPath) { }
    }

    public class ReadOnlyFile : FileBase
    {
        public ReadOnlyFile(string fullPath) : base(fullPath) { }
    }

    public class ShareFile : FileBase
    {
        public ShareFile(string fullPath) : base(fullPath) { }
    }
}
