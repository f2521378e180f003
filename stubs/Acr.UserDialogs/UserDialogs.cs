// Stand-in for Acr.UserDialogs (the NuGet package is not served here): the loading indicator, toasts, alerts and the
// text prompt that the app shows through UserDialogs.Instance, shown on the device (DeviceHub.Phone) and answered there.
// Only the members that 003_CalbeVio calls: Loading(...) -> IProgressDialog, Toast, Alert, PromptAsync(PromptConfig).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using DeviceHub;

namespace Acr.UserDialogs
{
    public enum MaskType
    {
        Gradient
    }

    public enum InputType
    {
        Default,
        Number
    }

    /// <summary>A loading indicator; hiding or disposing takes it off the screen.</summary>
    public interface IProgressDialog : IDisposable
    {
        string Title { get; set; }
        bool IsShowing { get; }
        void Show();
        void Hide();
    }

    public class PromptConfig
    {
        public string Title { get; set; }
        public string Message { get; set; }
        /// <summary>The text the input box starts with.</summary>
        public string Text { get; set; }
        public string OkText { get; set; } = "OK";
        public string CancelText { get; set; } = "Cancel";
        public InputType InputType { get; set; } = InputType.Default;
        public int? MaxLength { get; set; }
    }

    public class PromptResult
    {
        public PromptResult(bool ok, string text)
        {
            Ok = ok;
            Text = text;
        }

        public bool Ok { get; }
        public string Text { get; }
    }

    public class UserDialogs
    {
        static readonly object Gate = new object();
        static readonly List<LoadingDialog> showing = new List<LoadingDialog>();

        public static UserDialogs Instance { get; } = new UserDialogs();

        /// <summary>The title of the loading indicator on the screen (the last one shown), or null when none is.</summary>
        public static string LoadingTitle
        {
            get { lock (Gate) return showing.Count == 0 ? null : showing[showing.Count - 1].Title ?? ""; }
        }

        /// <summary>A loading indicator with a title; shown at once when show is true. onCancel/cancelText: no cancel
        /// button is offered on this device.</summary>
        public IProgressDialog Loading(string title = null, Action onCancel = null, string cancelText = null, bool show = true, MaskType? maskType = null)
        {
            var dialog = new LoadingDialog { Title = title };
            if (show) dialog.Show();
            return dialog;
        }

        public void Toast(string message)
        {
            Phone.Notice("toast", message);
        }

        /// <summary>An alert with an OK button; it stays on the device until its user answers it.</summary>
        public void Alert(string message)
        {
            _ = Phone.Ask("alert", null, message, null, "OK");
        }

        /// <summary>Shows the prompt and waits for the device's answer: the cancel text (or no answer) cancels, the OK text
        /// accepts the text shown in the box, anything else is the text the user typed (digits only for InputType.Number,
        /// cut to MaxLength).</summary>
        public async Task<PromptResult> PromptAsync(PromptConfig config, CancellationToken cancelToken = default)
        {
            var okText = config.OkText ?? "OK";
            var cancelText = config.CancelText ?? "Cancel";
            var answer = await Phone.Ask("prompt", config.Title, config.Message, config.Text, okText, cancelText).ConfigureAwait(false);
            if (answer == null || answer == cancelText)
                return new PromptResult(false, config.Text);
            var text = answer == okText ? config.Text ?? "" : answer;
            if (config.InputType == InputType.Number)
                text = new string(text.Where(char.IsDigit).ToArray());
            if (config.MaxLength is int max && max >= 0 && text.Length > max)
                text = text.Substring(0, max);
            return new PromptResult(true, text);
        }

        sealed class LoadingDialog : IProgressDialog
        {
            string title;

            public string Title
            {
                get => title;
                set { title = value; if (IsShowing) Phone.Notice("loading", value); }
            }

            public bool IsShowing
            {
                get { lock (Gate) return showing.Contains(this); }
            }

            public void Show()
            {
                lock (Gate)
                {
                    if (showing.Contains(this)) return;
                    showing.Add(this);
                }
                Phone.Notice("loading", title);
            }

            public void Hide()
            {
                lock (Gate)
                {
                    if (!showing.Remove(this)) return;
                }
                Phone.Notice("loading hidden", title);
            }

            public void Dispose() => Hide();
        }
    }
}
