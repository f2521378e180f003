/*
 * Platform audio contract: playing by file name or URI with a success flag, stopping, resetting
 * the session category, a ringer-mode check and ringtone settings.
 */
using System;
using CalbeVio.Helper;

namespace CalbeVio.Interfaces
{
    public interface IAudio
    {
        void Init();
        bool Play(string AudioFileName);
        bool Play(Uri URL);
        void Reset(AppStates.AVAudioSessionCategory AVAudioSessionCategory);
        void Stop();
        int RingerModeCheck();
        void SaveRingToneValue(string AudioFileName);
        void PlayOnlyOnLoud();
        void RingtoneUpdated(string fileName);
    }
}
