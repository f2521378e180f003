using System.IO;
using System.Text.Json;
using System.Text.RegularExpressions;
using Xunit;

namespace CalbeVio.Tests
{
    public class SignOutTests : IClassFixture<ServerFixture>
    {
        readonly ServerFixture server;

        public SignOutTests(ServerFixture server) => this.server = server;

        string Registrations() => JsonDocument.Parse(server.State()).RootElement.GetProperty("registrations").GetRawText();

        [Fact]
        public void Sign_out_from_the_menu_returns_to_the_login_page_and_the_server_forgets_the_phone()
        {
            var data = DeviceSession.NewDataFolder();
            using var device = new DeviceSession.Live(data, server.ApiRoot);
            device.Send("type 1 pat@calbevio.test");
            device.Send("type 2 Vumber#2024");
            device.Send("tap 5");
            device.Send("type 2 5185550133");
            device.Send("tap 3");
            device.Send("type 3 " + Regex.Match(server.State(), @"""5185550133"":\s*""(\d{4})""").Groups[1].Value);
            Assert.Contains("tab: Calls", device.Send("tap 5"));
            var token = File.ReadAllText(Path.Combine(data, "push-token.txt")).Trim();
            Assert.Contains(token, Registrations());

            device.Send("menu");
            Assert.Contains("Sign out. Are you sure?", device.Send("tap Sign Out"));
            var login = device.Send("tap Yes");

            Assert.Contains("entry \"Username\"", login);
            Assert.DoesNotContain(token, Registrations());
        }
    }
}
