// Stand-in for the Xamarin.Twilio.AudioSwitch binding: the call's audio route on this phone, which has an earpiece and a
// speakerphone (in that order). Start reports the devices to the listener; Activate/Deactivate take and release the
// route for a call; the route in use is shown on the device.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Runtime;
using DeviceHub;
using Kotlin.Jvm.Functions;

namespace Xamarin.Twilio.AudioSwitch
{
    public abstract class AudioDevice : Java.Lang.Object
    {
        protected AudioDevice(string name) { Name = name; }
        public string Name { get; }
        public override string ToString() => Name;

        public sealed class Earpiece : AudioDevice { public Earpiece() : base("Earpiece") { } }
        public sealed class Speakerphone : AudioDevice { public Speakerphone() : base("Speakerphone") { } }
        public sealed class WiredHeadset : AudioDevice { public WiredHeadset() : base("Wired Headset") { } }
        public sealed class BluetoothHeadset : AudioDevice { public BluetoothHeadset() : base("Bluetooth") { } }
    }

    public class AudioSwitch : Java.Lang.Object
    {
        readonly List<AudioDevice> devices = new List<AudioDevice> { new AudioDevice.Earpiece(), new AudioDevice.Speakerphone() };
        IFunction2 listener;
        bool active;

        public AudioSwitch(Context context) { }

        public IList<AudioDevice> AvailableAudioDevices => devices.AsReadOnly();
        public AudioDevice SelectedAudioDevice { get; private set; }

        public void Start(IFunction2 listener)
        {
            this.listener = listener;
            SelectedAudioDevice ??= devices[0];
            Report();
        }

        public void Stop()
        {
            Deactivate();
            listener = null;
        }

        public void SelectDevice(AudioDevice audioDevice)
        {
            if (audioDevice != null && !devices.Contains(audioDevice)) return;
            SelectedAudioDevice = audioDevice;
            if (active) Phone.Notice("audio", "call audio on " + (audioDevice?.Name ?? "none"));
            Report();
        }

        public void Activate()
        {
            SelectedAudioDevice ??= devices[0];
            active = true;
            Phone.Notice("audio", "call audio on " + SelectedAudioDevice.Name);
        }

        public void Deactivate() => active = false;

        void Report() => listener?.Invoke(new JavaList<AudioDevice>(devices), SelectedAudioDevice);
    }
}
