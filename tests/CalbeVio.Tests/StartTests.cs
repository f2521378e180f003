/*
 * Starts a device session with a fresh data folder and no script, then checks that the first
 * screen is the login page with both entries, both buttons and no crash marker.
 */
using Xunit;

namespace CalbeVio.Tests
{
    public class StartTests
    {
        [Fact]
        public void The_device_starts_MainActivity_and_shows_the_login_page()
        {
            var screen = DeviceSession.Run(DeviceSession.NewDataFolder());

            Assert.Contains("entry \"Username\"", screen);
            Assert.Contains("entry \"Password\"", screen);
            Assert.Contains("Sign In", screen);
            Assert.Contains("Forgot Password?", screen);
            Assert.DoesNotContain("== crash", screen);
        }
    }
}
