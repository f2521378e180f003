using System;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using NLog;
using Plugin.SimpleAudioPlayer;

namespace CalbeVio.Helper
{
    /// <summary>
    /// The app's sounds (tones, ringtone, touch tones) and the player of recordings fetched by URL
    /// (voicemail). The session category is set on the platform audio service (IAudio) before each.
    /// </summary>
    public class AppAudio
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        public enum SoundType
        {
            Default,
            TextTone,
            RingTone,
            Ringtone = RingTone,
            DTMF
        }

        /// <summary>
        /// Plays the tones.
        /// </summary>
        public ISimpleAudioPlayer oAudioPlayer;

        /// <summary>
        /// Plays the recordings fetched by URL; made by InitURL.
        /// </summary>
        public ISimpleAudioPlayer oURLPlayer;

        private readonly HttpClient oHttpClient = new HttpClient();

        public AppAudio()
        {
            try
            {
                oAudioPlayer = CrossSimpleAudioPlayer.CreateSimpleAudioPlayer();
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        #region Sounds
        /// <summary>
        /// Plays a sound of the app by its name: Sounds/[folder of its type/]name.mp3 in the app's assets.
        /// </summary>
        public void Play(string AudioFileName, SoundType Type = SoundType.Default, bool Loop = false)
        {
            try
            {
                Logger.Trace(AudioFileName + ", " + Type + ", " + Loop);
                App.Instance.oAudio.Reset(AppStates.AVAudioSessionCategory.SoloAmbient);

                string sFolder = "Sounds/";
                switch (Type)
                {
                    case SoundType.TextTone:
                        sFolder += "texttones/";
                        break;
                    case SoundType.RingTone:
                        sFolder += "ringtones/";
                        break;
                    case SoundType.DTMF:
                        sFolder += "dtmf/";
                        break;
                }

                oAudioPlayer.Stop();
                if (oAudioPlayer.Load(sFolder + AudioFileName.ToLower() + ".mp3"))
                {
                    oAudioPlayer.Volume = AppSettings.SoundsVolume;
                    oAudioPlayer.Loop = Loop;
                    oAudioPlayer.Play();
                }
                else
                {
                    Logger.Warn("Sound not found: " + AudioFileName);
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        /// <summary>
        /// Stops the sound playing (e.g. the ringtone of an incoming call).
        /// </summary>
        public void Stop()
        {
            try
            {
                oAudioPlayer.Stop();
                App.Instance.oAudio.Stop();
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }
        #endregion

        #region URL Player
        public async Task InitURL()
        {
            try
            {
                oURLPlayer = CrossSimpleAudioPlayer.CreateSimpleAudioPlayer();
                oURLPlayer.Loop = false;
                oURLPlayer.Balance = 0;
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        /// <summary>
        /// Fetches the recording at URL into the URL player, ready to play from its start. False if it
        /// cannot be fetched or loaded.
        /// </summary>
        public async Task<bool> FetchURL(string URL)
        {
            bool ret = false;
            try
            {
                Logger.Debug(URL);
                App.Instance.oAudio.Reset(AppStates.AVAudioSessionCategory.Playback);

                byte[] Audio = await oHttpClient.GetByteArrayAsync(URL);
                ret = oURLPlayer.Load(new MemoryStream(Audio));
                oURLPlayer.Volume = AppSettings.SoundsVolume;
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
            return ret;
        }

        /// <summary>
        /// Fetches the recording at URL and plays it.
        /// </summary>
        public async Task<bool> PlayURL(string URL)
        {
            bool ret = false;
            try
            {
                ret = await FetchURL(URL);
                if (ret)
                {
                    oURLPlayer.Play();
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
            return ret;
        }

        public void PauseURL()
        {
            try
            {
                oURLPlayer.Pause();
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        public void ResumeURL()
        {
            try
            {
                oURLPlayer.Play();
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        /// <summary>
        /// Position in seconds.
        /// </summary>
        public void SeekURL(double Position)
        {
            try
            {
                oURLPlayer.Seek(Position);
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        public void StopURL()
        {
            try
            {
                oURLPlayer.Stop();
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }
        #endregion
    }
}
