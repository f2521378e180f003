using System;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.RegularExpressions;
using System.Threading;
using Xunit;

namespace CalbeVio.Tests
{
    public class SettingsTests : IClassFixture<ServerFixture>
    {
        readonly ServerFixture server;

        public SettingsTests(ServerFixture server) => this.server = server;

        static string Number(string screen, string pattern) => Regex.Match(screen, @"\[(\d+)\] " + pattern).Groups[1].Value;

        string KeyFive(DeviceSession.Live device)
        {
            device.Send("menu");
            device.Send("select Home");
            return device.Send("tap " + Number(device.Send("tap Dial Pad"), "tap: 5\n"));
        }

        [Fact]
        public void Touch_tones_turned_off_stay_off_when_the_page_is_opened_again_and_the_dial_pad_keys_are_silent()
        {
            using var device = server.SignedInAndLinked("5185550151");
            Assert.Contains("plays dtmf5_200ms.mp3", KeyFive(device));

            device.Send("menu");
            device.Send("select App Settings");
            var app = device.Send("select App");
            var touchTones = Regex.Match(app, @"label: Touch Tones\s+\[(\d+)\] switch: on").Groups[1].Value;
            Assert.Matches(@"label: Touch Tones\s+\[\d+\] switch: off", device.Send("toggle " + touchTones));

            Assert.DoesNotContain("plays dtmf", KeyFive(device));

            device.Send("menu");
            device.Send("select App Settings");
            Assert.Matches(@"label: Touch Tones\s+\[\d+\] switch: off", device.Send("select App"));
        }

        [Fact]
        public void The_volume_slider_sets_the_label_and_the_next_previews_volume_and_the_VoIP_audio_switches_are_disabled()
        {
            using var device = server.SignedInAndLinked("5185550154");
            device.Send("menu");
            device.Send("select App Settings");
            var sounds = device.Send("select Sounds");
            Assert.Contains("label: Volume (40%)", device.Send("pick " + Number(sounds, "slider") + " 0.4"));
            Assert.Contains("plays decay.mp3 (volume 0.4)", device.Send("pick " + Number(sounds, "picker \"Default\": Definite") + " Decay"));

            device.Send("back");
            var voip = device.Send("select VoIP Audio");
            Assert.Equal(5, Regex.Matches(voip, @"switch switch\w+: off \(disabled\)").Count);
            Assert.Contains("is disabled", device.Send("toggle " + Number(voip, "switch switchVAD")));
        }
    }

    public class AboutAndWebPageTests : IClassFixture<ServerFixture>
    {
        readonly ServerFixture server;

        public AboutAndWebPageTests(ServerFixture server) => this.server = server;

        [Fact]
        public void About_shows_the_build_date_and_Terms_finishes_loading_and_back_returns_to_the_app()
        {
            using var device = server.SignedInAndLinked("5185550152");
            device.Send("menu");
            var about = device.Send("select About");

            var built = File.GetLastWriteTimeUtc(Path.Combine(DeviceSession.Root, "stubs", "Device", "bin", "Debug", "net10.0", "CalbeVio.dll"));
            var eastern = TimeZoneInfo.ConvertTimeFromUtc(built, TimeZoneInfo.FindSystemTimeZoneById("America/New_York"));
            Assert.Contains("row: Build Date | " + eastern.ToString("MM-dd-yyyy"), about);
            Assert.Contains("row: Version | 4.4.0.0", about);

            device.Send("menu");
            var terms = device.Send("tap Terms & Conditions");
            Assert.Contains("label: Terms and Conditions", terms);
            Assert.Contains("web: https://m.numberservice.example/legal_stuff", terms);
            Assert.DoesNotContain("== loading", terms);

            Assert.Contains("label: ABOUT", device.Send("back"));
        }
    }

    public class SleepAndResumeTests : IClassFixture<ServerFixture>
    {
        readonly ServerFixture server;

        public SleepAndResumeTests(ServerFixture server) => this.server = server;

        int Pings() => JsonDocument.Parse(server.State()).RootElement.GetProperty("logs").EnumerateArray()
            .Count(l => l.GetProperty("Message").GetString().Contains("GetMessagesPing: GET"));

        string Updated(string token) => JsonDocument.Parse(server.State()).RootElement.GetProperty("registrations").EnumerateArray()
            .First(r => r.GetProperty("pushToken").GetString() == token).GetProperty("updated").GetString();

        [Fact]
        public void Asleep_the_timers_stop_and_the_push_token_is_sent_and_on_resume_the_timers_run_again()
        {
            var data = DeviceSession.NewDataFolder();
            using var device = server.SignedInAndLinked("5185550153", data);
            var token = File.ReadAllText(Path.Combine(data, "push-token.txt")).Trim();
            var signedIn = Updated(token);
            Thread.Sleep(1100);

            Assert.Contains("in the background", device.Send("home"));
            device.Send("wait 1000");
            Assert.NotEqual(signedIn, Updated(token));
            var asleep = Pings();
            device.Send("wait 10000");
            Assert.Equal(asleep, Pings());

            Assert.Contains("tab: Calls", device.Send("resume"));
            device.Send("wait 10000");
            Assert.True(Pings() > asleep);
        }
    }
}
