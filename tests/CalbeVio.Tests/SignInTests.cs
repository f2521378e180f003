/*
 * Signs a fresh device session in through the login page and checks where it lands. A known
 * account reaches the mobile-link page and appears in the server state. A wrong password or an
 * empty username stays on the login page and shows the app's message.
 */
using Xunit;

namespace CalbeVio.Tests
{
    public class SignInTests : IClassFixture<ServerFixture>
    {
        readonly ServerFixture server;

        public SignInTests(ServerFixture server) => this.server = server;

        /// <summary>
        /// Runs the whole script in one go and returns its transcript: it types the user into item
        /// 1 and the password into item 2, taps item 5, then waits so the next page can show.
        /// </summary>
        string SignIn(string user, string password) =>
            DeviceSession.Run(DeviceSession.NewDataFolder(), server.ApiRoot, "type 1 " + user, "type 2 " + password, "tap 5", "wait 1000");

        [Fact]
        public void The_seed_user_gets_past_the_login_page_to_link_the_mobile()
        {
            var screen = SignIn("pat@calbevio.test", "Vumber#2024");

            Assert.Contains("label: Link Your Mobile Phone", screen);
            Assert.Contains("pat@calbevio.test", server.State());
        }

        [Fact]
        public void A_wrong_password_or_an_empty_field_gets_the_apps_message_and_stays_on_the_login_page()
        {
            var screen = SignIn("pat@calbevio.test", "wrong");
            // Only the text after the last tap of item 5 is checked, so the message must come from
            // this attempt; if the tap is missing, LastIndexOf gives -1 and Substring throws.
            var after = screen.Substring(screen.LastIndexOf("> tap 5"));

            Assert.Contains("The user name or password is incorrect.", after);
            // The last screen dump must still hold the password entry, which shows the page did
            // not leave login.
            Assert.Contains("entry \"Password\"", after.Substring(after.LastIndexOf("---- screen")));
            Assert.DoesNotContain("Link Your Mobile Phone", screen);

            var empty = SignIn("", "x");
            Assert.Contains("label: Username cannot be Empty", empty);
            Assert.DoesNotContain("Link Your Mobile Phone", empty);
        }
    }
}
