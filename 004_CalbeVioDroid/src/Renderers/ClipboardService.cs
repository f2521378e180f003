/*
 * Copies text to the Android primary clipboard as a plain-text clip through the system
 * ClipboardManager, logging any failure instead of throwing it.
 */
using Android.Content;

using CalbeVio.Service;

using Xamarin.Forms;

using NLog;

namespace CalbeVio.Droid.Renderers
{
    class ClipboardService : IClipboardService
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        public void CopyToClipboard(string text)
        {
            try
            {
                ClipboardManager clipboard = (ClipboardManager)Forms.Context.GetSystemService(Context.ClipboardService);
                // The first argument is only the clip's label; the copied content is the text.
                ClipData clip = ClipData.NewPlainText(@"Android Clipboard", text);
                clipboard.PrimaryClip = clip;
            }
            catch (System.Exception ex)
            {
                Logger.Error(ex);
            }
        }
    }
}
