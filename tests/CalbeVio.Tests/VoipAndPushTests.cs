/*
 * Covers calling over VoIP, the access-token check on VoIP registration and delivery of push
 * messages, and each test class gets its own server fixture. Voip.SignedIn opens a live session,
 * signs in, fills in the link page and turns VoIP on, then hands back the output of that last tap.
 * Voip.Item reads an item's bracketed number from a screen so that later taps can aim at it. The
 * token test changes the server's token lifetime before signing in, so those two steps must stay
 * in that order.
 */
using System.Net.Http;
using System.Text;
using System.Text.RegularExpressions;
using Xunit;

namespace CalbeVio.Tests
{
    /// <summary>Signs in and turns on VoIP on the link page (the number (000) 000-0000), which registers with Twilio.</summary>
    static class Voip
    {
        /// <summary>
        /// The caller owns the returned session and must dispose it; only the last tap's output is
        /// kept, and the earlier steps' output is dropped.
        /// </summary>
        public static DeviceSession.Live SignedIn(ServerFixture server, out string registration)
        {
            var device = new DeviceSession.Live(DeviceSession.NewDataFolder(), server.ApiRoot);
            device.Send("type 1 pat@calbevio.test");
            device.Send("type 2 Vumber#2024");
            device.Send("tap 5");
            device.Send("type 2 0000000000");
            registration = device.Send("tap Turn on VoIP");
            return device;
        }

        /// <summary>
        /// Returns the digits in brackets before the first line that matches the pattern; for a
        /// screen line "[7] button: +" and the pattern button: \+, it returns "7".
        /// </summary>
        public static string Item(string screen, string pattern) => Regex.Match(screen, @"\[(\d+)\] " + pattern).Groups[1].Value;
    }

    public class VoipCallTests : IClassFixture<ServerFixture>
    {
        readonly ServerFixture server;

        public VoipCallTests(ServerFixture server) => this.server = server;

        [Fact]
        public void A_number_typed_on_the_dial_pad_with_a_held_plus_is_called_over_VoIP_and_recorded_as_outbound_and_the_keypad_sends_its_keys()
        {
            using var device = Voip.SignedIn(server, out var registration);
            Assert.Contains("registered pat100234 for incoming calls", registration);

            var pad = device.Send("tap Dial Pad");
            // Holding the + button, rather than tapping it, must leave a + in the destination, as
            // the next line asserts.
            pad = device.Send("hold " + Voip.Item(pad, @"button: \+"));
            Assert.Contains("entry \"Enter Destination\": +", pad);
            // Each digit's item is looked up on the latest screen, because pad is replaced after
            // every step; 0 is pressed on the + button, which the expected "+44 20 7946 0958"
            // shows enters 0 on a tap.
            foreach (var digit in "442079460958")
                pad = device.Send("tap " + Voip.Item(pad, digit == '0' ? @"button: \+" : "tap: " + digit));
            Assert.Contains("plays dtmf8_200ms.mp3", pad);
            Assert.Contains("entry \"Enter Destination\": +44 20 7946 0958", pad);

            // The call icon needs its own pattern because its bracketed number comes after the
            // image line, not before it.
            device.Send("tap " + Regex.Match(pad, @"image: callImageIcon\s+\[(\d+)\]").Groups[1].Value);
            device.Send("tap Call");
            // The ringing line expects the typed digits with the spaces removed.
            var ringing = device.Send("select Main Office");
            Assert.Contains("to +442079460958 rings", ringing);
            Assert.Contains("label: Ringing...", ringing);
            Assert.Contains("label: Calling from", ringing);
            Assert.Contains("label: (512) 555-0101", ringing);

            var connected = device.Send("wait 2500");
            Assert.Contains("answered", connected);
            Assert.DoesNotContain("Ringing...", connected);
            device.Send("tap btnKeypad");
            // The keypad entry's number is read from the screen captured before the keypad tap, so
            // this relies on that entry already being listed there.
            var key = Voip.Item(connected, "entry \"\"");
            Assert.Contains("sends digits 5", device.Send("type " + key + " 5"));
            Assert.Contains("sends digits #", device.Send("type " + key + " #"));
            Assert.Contains("sends digits *", device.Send("type " + key + " *"));

            // The hang-up image is also located in the connected screen; after the call ends, the
            // app must be back on the dial pad.
            var ended = device.Send("tap " + Voip.Item(connected, @"image: SvgCachedImage"));
            Assert.Contains("ended", ended);
            Assert.Contains("tab: Dial Pad", ended);
            // The stored number has no plus, and either field order is accepted, because [^}]*
            // keeps both fields inside one JSON object.
            Assert.Matches(@"""destNumber"":\s*""442079460958""[^}]*""dir"":\s*""OUTBOUND""|""dir"":\s*""OUTBOUND""[^}]*""destNumber"":\s*""442079460958""", server.State());
        }
    }

    public class VoipTokenTests : IClassFixture<ServerFixture>
    {
        readonly ServerFixture server;

        public VoipTokenTests(ServerFixture server) => this.server = server;

        [Fact]
        public void An_expired_access_token_is_refused_and_VoIP_is_not_turned_on()
        {
            // Result blocks until the post finishes, and EnsureSuccessStatusCode throws on a
            // failed status, so a setup that did not take stops the test before sign-in.
            using (var client = new HttpClient())
                client.PostAsync(server.Url + "/control/jwt", new StringContent("{\"lifetime\": 0}", Encoding.UTF8, "application/json")).Result.EnsureSuccessStatusCode();

            using var device = Voip.SignedIn(server, out var registration);

            Assert.Contains("registration refused: 20104 : Access token expired", registration);
            Assert.Contains("VoIP Registration Failed", registration);
        }
    }

    public class PushTests : IClassFixture<ServerFixture>
    {
        readonly ServerFixture server;

        public PushTests(ServerFixture server) => this.server = server;

        [Fact]
        public void A_push_message_reaches_the_apps_Firebase_messaging_service()
        {
            // Run goes through the whole script and returns its output; the test only checks that
            // the app logged receipt of the push, not what it did with it.
            var output = DeviceSession.Run(DeviceSession.NewDataFolder(), server.ApiRoot,
                "type 1 pat@calbevio.test", "type 2 Vumber#2024", "tap 5", "push {\"twi_message_type\":\"twilio.voice.call\",\"twi_to\":\"client:pat100234\"}");

            Assert.Contains("notice push:", output);
            Assert.Contains("D/FcmService: OnMessageReceived", output);
        }
    }
}
