/*
 * Implements IAudio for Android, where only a few members act on the device: the Play, Stop, Init,
 * PlayOnlyOnLoud and RingtoneUpdated calls do nothing. Reset records the last session category in
 * the shared AppConstants. RingerModeCheck reports the phone's ringer mode as a small integer, and
 * SaveRingToneValue stores the chosen ringtone file name in the default shared preferences under
 * "AUDIO_FILE". The static IsScreenIsOffwhilePlayingAudio flag lets other code force a single
 * silent answer from RingerModeCheck.
 */
using Android.App;
using Android.Content;
using Android.Media;
using Android.OS;
using Android.Preferences;
using NLog;
using CalbeVio.Helper;
using CalbeVio.Interfaces;
using AppConstants = CalbeVio.Helper.AppConstants;
using AudioManager = Android.Media.AudioManager;
using Uri = System.Uri;

namespace CalbeVio.Droid.Classes
{
    public class Audio : IAudio
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();
        public void Init()
        { }

        /// <summary>
        /// Reports success without playing anything; the Uri overload below behaves the same.
        /// </summary>
        public bool Play(string FileName)
        {
            return true;
        }
        public bool Play(Uri URL)
        {
            return true;
        }
        /// <summary>
        /// Stores the category in the static AppConstants so that later readers see the most recent
        /// value; any exception is logged and swallowed.
        /// </summary>
        public void Reset(AppStates.AVAudioSessionCategory aVAudioSessionCategory)
        {
            try
            {
                AppConstants.LastAudioSessionCategery = aVAudioSessionCategory;
            }
            catch (System.Exception ex)
            {
                Logger.Error(ex);
            }
        }
        public void Stop() { }
        /// <summary>
        /// One-shot override: while true, the next RingerModeCheck returns 0 and clears it again.
        /// </summary>
        public static bool IsScreenIsOffwhilePlayingAudio = false;
        /// <summary>
        /// Maps the ringer mode to 2 for Normal, 1 for Vibrate, and 0 for Silent or a pending
        /// screen-off flag; it returns -1 if a system service call throws.
        /// </summary>
        public int RingerModeCheck()
        {
            try
            {
                var powerManager = (PowerManager)Application.Context.GetSystemService(Context.PowerService);
                // IsScreenOn is read below API level KitkatWatch and IsInteractive from that level
                // on.
                var screenOn = (Build.VERSION.SdkInt < BuildVersionCodes.KitkatWatch) ? powerManager.IsScreenOn : powerManager.IsInteractive;
                var audioManager = (AudioManager)Application.Context.GetSystemService(Context.AudioService);
                var mode = audioManager.RingerMode;
                if (IsScreenIsOffwhilePlayingAudio)
                {
                    IsScreenIsOffwhilePlayingAudio = false;
                    return 0; //Play False-Silent Mode(screen Off-Only SkyPe Calls) & 'AUDIO_FILE' ringtone is Silent, But Factory setting audio.mp3 play(Sound).
                }
                // For example, RingerMode.Vibrate fails the first test and matches the second, so
                // the result is 1.
                return (mode == RingerMode.Normal) ? 2 : (mode == RingerMode.Vibrate) ? 1 : 0;
            }
            catch (System.Exception ex)
            {
                Logger.Error(ex);
                return -1;
            }
        }

        public void SaveRingToneValue(string AudioFileName)
        {
            try
            {
                var prefs = PreferenceManager.GetDefaultSharedPreferences(Application.Context);
                var edit = prefs.Edit();
                // Writes under the same "AUDIO_FILE" key the ringtone comment above refers to;
                // Apply commits the edit asynchronously.
                edit.PutString("AUDIO_FILE", AudioFileName);
                edit.Apply();
            }
            catch (System.Exception ex)
            {
                Logger.Error(ex);
            }
        }

        public void PlayOnlyOnLoud() { }

        public void RingtoneUpdated(string fileName) { }
    }
}
