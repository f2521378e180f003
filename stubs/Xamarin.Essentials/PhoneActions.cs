// Stand-in for Xamarin.Essentials' Launcher.OpenAsync(OpenFileRequest), Share.RequestAsync(ShareFileRequest),
// Clipboard.SetTextAsync/GetTextAsync and Vibration.Vibrate(): what the phone would open, share, copy or do is shown on the device
// as a notice (DeviceHub.Phone.Notice); the clipboard keeps its text.
using System;
using System.IO;
using System.Threading.Tasks;
using DeviceHub;

namespace Xamarin.Essentials
{
    public class OpenFileRequest
    {
        public ReadOnlyFile File { get; set; }
    }

    public static class Launcher
    {
        /// <summary>Opens the file in the phone's viewer for its type; the file must exist.</summary>
        public static Task OpenAsync(OpenFileRequest request)
        {
            if (request?.File == null) throw new ArgumentNullException(nameof(request));
            if (!System.IO.File.Exists(request.File.FullPath))
                throw new FileNotFoundException("The file to open does not exist.", request.File.FullPath);
            Phone.Notice("Launcher", "opens " + request.File.FullPath);
            return Task.CompletedTask;
        }
    }

    public class ShareFileRequest
    {
        public string Title { get; set; }

        public ShareFile File { get; set; }
    }

    public static class Share
    {
        /// <summary>Offers the file to the phone's share sheet; the file must exist.</summary>
        public static Task RequestAsync(ShareFileRequest request)
        {
            if (request?.File == null) throw new ArgumentNullException(nameof(request));
            if (!System.IO.File.Exists(request.File.FullPath))
                throw new FileNotFoundException("The file to share does not exist.", request.File.FullPath);
            var title = string.IsNullOrEmpty(request.Title) ? "" : " (\"" + request.Title + "\")";
            Phone.Notice("Share", "shares " + request.File.FullPath + title);
            return Task.CompletedTask;
        }
    }

    public static class Clipboard
    {
        static readonly object Gate = new object();
        static string text;

        /// <summary>The phone's clipboard text (what the app copied last).</summary>
        internal static string Text { get { lock (Gate) return text; } }

        public static Task SetTextAsync(string text)
        {
            lock (Gate) Clipboard.text = text;
            Phone.Notice("Clipboard", "copies \"" + (text ?? "") + "\"");
            return Task.CompletedTask;
        }

        public static Task<string> GetTextAsync() => Task.FromResult(Text);
    }

    public static class Vibration
    {
        /// <summary>Vibrates for the default half second.</summary>
        public static void Vibrate()
        {
            Phone.Notice("Vibration", "vibrates 500 ms");
        }
    }
}
