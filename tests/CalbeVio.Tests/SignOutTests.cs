/*
 * Checks the menu's two exit paths on a device that is already signed in and linked. Sign Out,
 * confirmed with Yes, must return to the login page and drop the phone's push token from the
 * server's registrations, and signing in again must restore it. Quit, confirmed with Yes, must end
 * the program. A token is matched as a substring of the registrations' raw JSON.
 */
using System.IO;
using System.Text.Json;
using Xunit;

namespace CalbeVio.Tests
{
    public class SignOutTests : IClassFixture<ServerFixture>
    {
        readonly ServerFixture server;

        public SignOutTests(ServerFixture server) => this.server = server;

        /// <summary>
        /// GetProperty throws if the state has no registrations property, so a changed state shape
        /// fails the test instead of passing unnoticed.
        /// </summary>
        string Registrations() => JsonDocument.Parse(server.State()).RootElement.GetProperty("registrations").GetRawText();

        [Fact]
        public void Sign_out_from_the_menu_returns_to_the_login_page_and_the_server_forgets_the_phone_until_it_signs_in_again()
        {
            var data = DeviceSession.NewDataFolder();
            // The test passes its own folder so it can read the token file the session leaves
            // there.
            using var device = server.SignedInAndLinked("5185550133", data);
            // Trim drops surrounding whitespace so the token can be found inside the JSON text.
            var token = File.ReadAllText(Path.Combine(data, "push-token.txt")).Trim();
            Assert.Contains(token, Registrations());

            device.Send("menu");
            Assert.Contains("Sign out. Are you sure?", device.Send("tap Sign Out"));
            var login = device.Send("tap Yes");

            Assert.Contains("entry \"Username\"", login);
            Assert.DoesNotContain(token, Registrations());

            device.Send("type 1 pat@calbevio.test");
            device.Send("type 2 Vumber#2024");
            var again = device.Send("tap 5");
            // Checking only the text after the last screen marker ties the assertion to the page
            // shown after this sign-in.
            Assert.Contains("tab: Calls (shown)", again.Substring(again.LastIndexOf("---- screen")));
            Assert.Contains(token, Registrations());
        }

        [Fact]
        public void Quit_from_the_menu_ends_the_program()
        {
            using var device = server.SignedInAndLinked("5185550134");
            device.Send("menu");
            Assert.Contains("Sign out and Quit. Are you sure?", device.Send("tap Quit"));
            device.Send("tap Yes");

            // Ended must report true within the limit it is given, so a program that keeps running
            // fails here instead of hanging the test.
            Assert.True(device.Ended(30000));
            Assert.Contains("the app closed itself", device.Output);
        }
    }
}
