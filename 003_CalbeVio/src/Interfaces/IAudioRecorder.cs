/*
 * Records audio, reports the recorded file's path, and stops recording asynchronously.
 */
using System.Threading.Tasks;
using static CalbeVio.Helper.BravetoAPI;

namespace CalbeVio.Interfaces
{
    public interface IAudioRecorder
    {
        void RecordAudio();
        string RecordedFilePath();
        Task StopRecordedAudio();
    }
}
