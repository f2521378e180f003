// Stand-in for Plugin.AudioRecorder (the NuGet package is not served here): AudioRecorderService. This phone's microphone
// hears only silence: recording writes a silent 16-bit mono WAV file, recording.wav in the device's data folder (a short one
// when it starts, then as long as the recording lasted when it stops), and the device shows that it records
// (DeviceHub.Phone notices).
using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using DeviceHub;

namespace Plugin.AudioRecorder
{
    public class AudioRecorderService
    {
        const double SilenceSeconds = 2, TimeoutSeconds = 30, ShortSeconds = 0.5, LongestSeconds = 120;

        readonly object gate = new object();
        readonly Stopwatch clock = new Stopwatch();
        TaskCompletionSource<string> finished;
        Timer autoStop;
        string filePath;

        /// <summary>Stop once the input has been silent for a while (on this phone it always is).</summary>
        public bool StopRecordingOnSilence { get; set; } = true;
        /// <summary>Stop after a fixed time.</summary>
        public bool StopRecordingAfterTimeout { get; set; } = true;
        /// <summary>Samples per second of the file; 44100 when not set.</summary>
        public double PreferredSampleRate { get; set; }

        public bool IsRecording { get { lock (gate) return clock.IsRunning; } }

        /// <summary>The file of the current or last recording (null before any).</summary>
        public string GetAudioFilePath() => filePath;

        /// <summary>Starts recording; the task it returns gives the inner task that completes with the file's path when the
        /// recording stops.</summary>
        public Task<Task<string>> StartRecording()
        {
            lock (gate)
            {
                if (clock.IsRunning) return Task.FromResult(finished.Task);
                filePath = Phone.PathOf("recording.wav");
                WriteSilence(filePath, ShortSeconds);
                finished = new TaskCompletionSource<string>(TaskCreationOptions.RunContinuationsAsynchronously);
                clock.Restart();
                double? stopAfter = StopRecordingOnSilence ? SilenceSeconds : StopRecordingAfterTimeout ? TimeoutSeconds : (double?)null;
                if (stopAfter is double seconds)
                    autoStop = new Timer(_ => StopRecording(), null, TimeSpan.FromSeconds(seconds), Timeout.InfiniteTimeSpan);
            }
            Phone.Notice("recording", "records to " + Path.GetFileName(filePath));
            return Task.FromResult(finished.Task);
        }

        public Task StopRecording()
        {
            TaskCompletionSource<string> done;
            double seconds;
            lock (gate)
            {
                if (!clock.IsRunning) return Task.CompletedTask;
                clock.Stop();
                seconds = Math.Min(Math.Max(clock.Elapsed.TotalSeconds, ShortSeconds), LongestSeconds);
                autoStop?.Dispose();
                autoStop = null;
                WriteSilence(filePath, seconds);
                done = finished;
            }
            Phone.Notice("recording", $"stopped: {Path.GetFileName(filePath)}, {seconds:0.#} s");
            done.TrySetResult(filePath);
            return Task.CompletedTask;
        }

        void WriteSilence(string path, double seconds)
        {
            int rate = PreferredSampleRate > 0 ? (int)PreferredSampleRate : 44100;
            int dataBytes = (int)(rate * seconds) * 2;
            using var writer = new BinaryWriter(File.Create(path));
            writer.Write(Encoding.ASCII.GetBytes("RIFF"));
            writer.Write(36 + dataBytes);
            writer.Write(Encoding.ASCII.GetBytes("WAVEfmt "));
            writer.Write(16);               // fmt chunk size
            writer.Write((short)1);         // PCM
            writer.Write((short)1);         // mono
            writer.Write(rate);
            writer.Write(rate * 2);         // bytes per second
            writer.Write((short)2);         // block align
            writer.Write((short)16);        // bits per sample
            writer.Write(Encoding.ASCII.GetBytes("data"));
            writer.Write(dataBytes);
            writer.Write(new byte[dataBytes]);
        }
    }
}
