// Stand-in for Xam.Plugin.SimpleAudioPlayer (the NuGet package is not served here): CrossSimpleAudioPlayer and
// ISimpleAudioPlayer. This phone has no loudspeaker: playing is shown on the device (DeviceHub.Phone notices "plays ..."),
// the position runs with real time while playing, and the duration of a WAV sound comes from its header (0 for other
// formats: such a sound ends as soon as it starts, unless it loops).
using System;
using System.IO;
using System.Text;
using System.Threading;
using DeviceHub;
using Plugin.SimpleAudioPlayer.Abstractions;

namespace Plugin.SimpleAudioPlayer
{
    public interface ISimpleAudioPlayer : IDisposable
    {
        event EventHandler PlaybackEnded;
        /// <summary>Length of the loaded sound in seconds (0 when unknown).</summary>
        double Duration { get; }
        /// <summary>Position in seconds.</summary>
        double CurrentPosition { get; }
        double Volume { get; set; }
        double Balance { get; set; }
        bool IsPlaying { get; }
        bool Loop { get; set; }
        bool Load(Stream audioStream);
        bool Load(string fileName);
        void Play();
        void Pause();
        void Stop();
        void Seek(double position);
    }

    public static class CrossSimpleAudioPlayer
    {
        public static ISimpleAudioPlayer CreateSimpleAudioPlayer() => new SimpleAudioPlayerImplementation();
    }
}

namespace Plugin.SimpleAudioPlayer.Abstractions
{
    /// <summary>The player (the app's ConfigurePageViewModel.PageCommands.cs imports this namespace).</summary>
    public sealed class SimpleAudioPlayerImplementation : ISimpleAudioPlayer
    {
        readonly object gate = new object();
        readonly System.Diagnostics.Stopwatch clock = new System.Diagnostics.Stopwatch();
        Timer endTimer;
        string name;
        double startPosition;
        double volume = 1, balance;

        public event EventHandler PlaybackEnded;

        public double Duration { get; private set; }
        public bool Loop { get; set; }
        public bool IsPlaying { get { lock (gate) return clock.IsRunning; } }
        public double Volume { get => volume; set => volume = Math.Clamp(value, 0, 1); }
        public double Balance { get => balance; set => balance = Math.Clamp(value, -1, 1); }

        public double CurrentPosition
        {
            get
            {
                lock (gate)
                {
                    var position = startPosition + clock.Elapsed.TotalSeconds;
                    if (Duration <= 0) return clock.IsRunning ? position : startPosition;
                    return Loop ? position % Duration : Math.Min(position, Duration);
                }
            }
        }

        public bool Load(Stream audioStream)
        {
            if (audioStream == null) return false;
            var memory = new MemoryStream();
            audioStream.CopyTo(memory);
            var label = audioStream is FileStream file ? Path.GetFileName(file.Name) : "a sound";
            return Loaded(label, memory.ToArray());
        }

        /// <summary>A file by its path, one of the app's assets (Assets/PATH beside the app), or by its name in the device's data folder.</summary>
        public bool Load(string fileName)
        {
            if (string.IsNullOrEmpty(fileName)) return false;
            var asset = Path.Combine(AppContext.BaseDirectory, "Assets", fileName.Replace('/', Path.DirectorySeparatorChar));
            var path = File.Exists(fileName) ? fileName : File.Exists(asset) ? asset : Phone.PathOf(Path.GetFileName(fileName));
            if (!File.Exists(path)) return false;
            return Loaded(Path.GetFileName(path), File.ReadAllBytes(path));
        }

        bool Loaded(string label, byte[] bytes)
        {
            StopClock(0);
            lock (gate)
            {
                name = label;
                Duration = WavSeconds(bytes);
            }
            return true;
        }

        public void Play()
        {
            lock (gate)
            {
                if (name == null || clock.IsRunning) return;
                if (Duration > 0 && !Loop && startPosition >= Duration) startPosition = 0;
                clock.Restart();
                Interlocked.Increment(ref Phone.SoundsPlaying);
                ScheduleEnd();
            }
            Phone.Notice("sound", $"plays {name} (volume {volume:0.##})");
        }

        public void Pause() => StopClock(CurrentPosition);

        public void Stop()
        {
            bool wasPlaying = IsPlaying;
            StopClock(0);
            if (wasPlaying) Phone.Notice("sound", $"stops {name}");
        }

        public void Seek(double position)
        {
            lock (gate)
            {
                startPosition = Math.Max(0, Duration > 0 ? Math.Min(position, Duration) : position);
                if (clock.IsRunning)
                {
                    clock.Restart();
                    ScheduleEnd();
                }
            }
        }

        public void Dispose() => StopClock(0);

        void StopClock(double position)
        {
            lock (gate)
            {
                if (clock.IsRunning) Interlocked.Decrement(ref Phone.SoundsPlaying);
                clock.Reset();
                endTimer?.Dispose();
                endTimer = null;
                startPosition = position;
            }
        }

        // Called with the gate held while playing: when the sound (not looping) will have reached its end.
        void ScheduleEnd()
        {
            endTimer?.Dispose();
            endTimer = null;
            if (Loop) return;
            var remaining = Math.Max(0, Duration - startPosition);
            endTimer = new Timer(_ => Ended(), null, TimeSpan.FromSeconds(remaining), Timeout.InfiniteTimeSpan);
        }

        void Ended()
        {
            lock (gate)
            {
                if (!clock.IsRunning || Loop) return;
                Interlocked.Decrement(ref Phone.SoundsPlaying);
                clock.Reset();
                endTimer?.Dispose();
                endTimer = null;
                startPosition = Duration;
            }
            PlaybackEnded?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>Seconds of sound in a RIFF/WAVE file: the data chunk's size over the format's bytes per second.</summary>
        static double WavSeconds(byte[] bytes)
        {
            if (bytes.Length < 12 || Encoding.ASCII.GetString(bytes, 0, 4) != "RIFF" || Encoding.ASCII.GetString(bytes, 8, 4) != "WAVE")
                return 0;
            long byteRate = 0;
            int offset = 12;
            while (offset + 8 <= bytes.Length)
            {
                var id = Encoding.ASCII.GetString(bytes, offset, 4);
                long size = BitConverter.ToUInt32(bytes, offset + 4);
                int body = offset + 8;
                if (id == "fmt " && body + 12 <= bytes.Length)
                    byteRate = BitConverter.ToUInt32(bytes, body + 8);
                else if (id == "data")
                    return byteRate > 0 ? Math.Min(size, bytes.Length - body) / (double)byteRate : 0;
                offset = body + (int)Math.Min(size + (size & 1), int.MaxValue - body);
            }
            return 0;
        }
    }
}
