// Stand-in for the phone itself (part of the device stand-in, stubs/Device): the state that the library stand-ins share with
// the device program: its data folder, its network switch, what it shows over the app (toasts, dialogs, opened links, sounds)
// and the answers its user gives to dialogs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;

namespace DeviceHub
{
    public class Dialog
    {
        public string Kind;
        public string Title;
        public string Message;
        public string[] Choices;
        public string Text;
        internal TaskCompletionSource<string> Answered = new TaskCompletionSource<string>(TaskCreationOptions.RunContinuationsAsynchronously);
    }

    public static class Phone
    {
        static readonly object Gate = new object();
        static readonly List<string> notices = new List<string>();
        static readonly List<Dialog> dialogs = new List<Dialog>();
        static bool online = true;

        /// <summary>The device's data folder: CALBEVIO_DEVICE_DIR, else ./device-data.</summary>
        public static string DataFolder
        {
            get
            {
                var dir = Environment.GetEnvironmentVariable("CALBEVIO_DEVICE_DIR");
                if (string.IsNullOrEmpty(dir))
                    dir = Path.Combine(Directory.GetCurrentDirectory(), "device-data");
                Directory.CreateDirectory(dir);
                return dir;
            }
        }

        public static string PathOf(string name) => Path.Combine(DataFolder, name);

        public static event Action OnlineChanged;

        public static bool Online
        {
            get => online;
            set { if (online == value) return; online = value; OnlineChanged?.Invoke(); }
        }

        /// <summary>How many sounds are playing now (the device shows the screen while they play on).</summary>
        public static int SoundsPlaying;

        /// <summary>Something the phone shows or does outside the app's page: a toast, a sound, an opened link.</summary>
        public static void Notice(string kind, string text)
        {
            lock (Gate) notices.Add(kind + ": " + text);
        }

        /// <summary>The notices since the last call (the device prints them once).</summary>
        public static List<string> TakeNotices()
        {
            lock (Gate) { var list = new List<string>(notices); notices.Clear(); return list; }
        }

        /// <summary>Shows a dialog and waits for the device's answer (one of the choices, or the typed text).</summary>
        public static Task<string> Ask(string kind, string title, string message, string text, params string[] choices)
        {
            var dialog = new Dialog { Kind = kind, Title = title, Message = message, Text = text, Choices = choices };
            lock (Gate) dialogs.Add(dialog);
            return dialog.Answered.Task;
        }

        /// <summary>The dialog on top of the screen, if any.</summary>
        public static Dialog TopDialog
        {
            get { lock (Gate) return dialogs.Count == 0 ? null : dialogs[dialogs.Count - 1]; }
        }

        /// <summary>Answers the top dialog and takes it off the screen.</summary>
        public static bool Answer(string answer)
        {
            Dialog dialog;
            lock (Gate)
            {
                if (dialogs.Count == 0) return false;
                dialog = dialogs[dialogs.Count - 1];
                dialogs.RemoveAt(dialogs.Count - 1);
            }
            dialog.Answered.TrySetResult(answer);
            return true;
        }

        /// <summary>Takes a dialog off the screen without an answer (the app dismissed it).</summary>
        public static void Dismiss(Dialog dialog)
        {
            lock (Gate) dialogs.Remove(dialog);
            dialog.Answered.TrySetResult(null);
        }
    }
}
