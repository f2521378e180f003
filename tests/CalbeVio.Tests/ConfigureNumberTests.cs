using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.RegularExpressions;
using Xunit;

namespace CalbeVio.Tests
{
    public class ConfigureNumberTests : IClassFixture<ServerFixture>
    {
        readonly ServerFixture server;

        public ConfigureNumberTests(ServerFixture server) => this.server = server;

        /// <summary>The server's configuration of its first number (Main Office, (512) 555-0101).</summary>
        JsonElement MainOffice() => JsonDocument.Parse(server.State()).RootElement.GetProperty("numbers")[0].GetProperty("configure");

        /// <summary>From the main screen: My Numbers, then the configuration of (512) 555-0101 (its row's icon).</summary>
        static string OpenConfiguration(DeviceSession.Live device)
        {
            device.Send("menu");
            var numbers = device.Send("select My Numbers");
            var icon = Regex.Match(numbers, @"row: Number \| \(512\) 555-0101[^\n]*\n(?:\s+\[\d+\] tap[^\n]*\n)*\s+\[(\d+)\] image").Groups[1].Value;
            var configure = device.Send("tap " + icon);
            Assert.Contains("CONFIGURE", configure);
            return configure;
        }

        [Fact]
        public void A_greeting_uploaded_from_a_picked_file_and_a_nickname_are_kept_after_reopening()
        {
            var data = DeviceSession.NewDataFolder();
            var wav = Path.Combine(data, "front-desk-greeting.wav");
            File.WriteAllBytes(wav, Enumerable.Repeat((byte)0, 16044).ToArray());
            using var device = server.SignedInAndLinked("5185550141", data);
            OpenConfiguration(device);
            device.Send("tap Voicemail");

            Assert.Contains("dialog filepicker", device.Send("tap Upload"));
            var cancelled = device.Send("back");
            Assert.Contains("You've reached Rivera Design", cancelled);

            device.Send("tap Upload");
            var uploaded = device.Send("answer " + wav);
            Assert.Contains("label: front-desk-greeting.wav", uploaded);
            Assert.Equal("front-desk-greeting.wav", MainOffice().GetProperty("inHoursVMGreetingUser").GetString());

            device.Send("back");
            device.Send("tap Settings");
            device.Send("tap Edit");
            device.Send("type Nickname Head Office");
            device.Send("tap Save");
            device.Send("back");
            device.Send("back");

            OpenConfiguration(device);
            Assert.Contains("entry \"Nickname\": Head Office", device.Send("tap Settings"));
            device.Send("back");
            Assert.Contains("label: front-desk-greeting.wav", device.Send("tap Voicemail"));
        }

        [Fact]
        public void Sending_calls_to_the_web_phone_adds_the_user_to_the_forwarding_list_and_it_is_kept()
        {
            using var device = server.SignedInAndLinked("5185550142");
            OpenConfiguration(device);
            device.Send("tap Call Forwarding");
            device.Send("tap Forwarding number");
            var popup = device.Send("tap Send calls to Web Phone");
            Assert.Contains("picker \"User\": pat@calbevio.test", popup);
            Assert.DoesNotContain("Save (disabled)", popup);

            Assert.Contains("row: Web Phone | pat@calbevio.test", device.Send("tap Save"));
            var treatments = MainOffice().GetProperty("treatments").EnumerateArray();
            Assert.Contains(treatments, t => t.GetProperty("isWebPhone").GetBoolean() && t.GetProperty("detail").GetString() == "pat@calbevio.test");

            device.Send("back");
            Assert.Contains("row: Web Phone | pat@calbevio.test", device.Send("tap Call Forwarding"));
        }

        [Fact]
        public void A_notification_address_with_capitals_is_saved_on_the_server()
        {
            using var device = server.SignedInAndLinked("5185550144");
            OpenConfiguration(device);
            device.Send("tap Call Notification");
            var entry = Regex.Match(device.Send("tap Add new email address"), @"\[(\d+)\] entry ""E-mail address"": *\r?\n").Groups[1].Value;
            device.Send("type " + entry + " Front.Desk@Rivera.EXAMPLE");
            device.Send("tap Save");
            Assert.Equal("pat@calbevio.test,Front.Desk@Rivera.EXAMPLE", MainOffice().GetProperty("forwardingEmail").GetString());
        }
    }
}
