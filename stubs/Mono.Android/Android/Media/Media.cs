// Stand-in for Android.Media (AudioManager, RingerMode, MediaPlayer) (Mono.Android): the phone's ringer mode, and a player
// that "plays" a file by showing it on the device (DeviceHub.Phone) until stopped or released. Changing the ringer mode
// broadcasts android.media.RINGER_MODE_CHANGED, as Android does.
using System;
using Android.Runtime;
using DeviceHub;

namespace Android.Media
{
    public enum RingerMode
    {
        Silent = 0,
        Vibrate = 1,
        Normal = 2,
    }

    public enum Mode
    {
        Normal = 0,
        Ringtone = 1,
        InCall = 2,
        InCommunication = 3,
    }

    public class AudioManager : Java.Lang.Object
    {
        static RingerMode ringerMode = RingerMode.Normal;

        internal AudioManager() { }

        /// <summary>The phone's ringer switch (normal until the device changes it).</summary>
        public RingerMode RingerMode
        {
            get => ringerMode;
            set
            {
                if (ringerMode == value) return;
                ringerMode = value;
                Android.Content.Broadcasts.System.Send(Android.App.Application.Context,
                    new Android.Content.Intent("android.media.RINGER_MODE_CHANGED").PutExtra("android.media.EXTRA_RINGER_MODE", (int)value));
            }
        }

        public Mode Mode { get; set; }
        public bool SpeakerphoneOn { get; set; }
        public bool MicrophoneMute { get; set; }
    }

    public class MediaPlayer : Java.Lang.Object
    {
        string source;
        bool prepared;

        public MediaPlayer() { }

        /// <summary>
        /// Stored only and never acted on; Android's player restarts at the end when looping.
        /// </summary>
        public bool Looping { get; set; }
        public bool IsPlaying { get; private set; }
        public event EventHandler Completion;

        /// <summary>
        /// The offset and length are ignored and only the descriptor's path is kept, while Android
        /// plays just that byte range of the file.
        /// </summary>
        public void SetDataSource(Java.IO.FileDescriptor fd, long offset, long length) => source = fd?.Path;
        public void SetDataSource(string path) => source = path;

        public void Prepare()
        {
            if (source == null) throw new Java.Lang.IllegalStateException("no data source");
            prepared = true;
        }

        public void Start()
        {
            if (!prepared) throw new Java.Lang.IllegalStateException("start called before prepare");
            IsPlaying = true;
            Phone.Notice("sound", "playing " + System.IO.Path.GetFileName(source));
        }

        public void Pause() => IsPlaying = false;

        public void Stop()
        {
            if (IsPlaying) Phone.Notice("sound", "stopped " + System.IO.Path.GetFileName(source));
            IsPlaying = false;
        }

        public void Release()
        {
            Stop();
            prepared = false;
            source = null;
        }

        internal void RaiseCompletion() => Completion?.Invoke(this, EventArgs.Empty);
    }
}
