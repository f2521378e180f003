using System.Text.RegularExpressions;
using Xunit;

namespace CalbeVio.Tests
{
    public class LinkMobileTests : IClassFixture<ServerFixture>
    {
        readonly ServerFixture server;

        public LinkMobileTests(ServerFixture server) => this.server = server;

        [Fact]
        public void The_code_the_server_texts_links_the_mobile_and_a_wrong_one_is_refused()
        {
            using var device = new DeviceSession.Live(DeviceSession.NewDataFolder(), server.ApiRoot);
            device.Send("type 1 pat@calbevio.test");
            device.Send("type 2 Vumber#2024");
            Assert.Contains("Link Your Mobile Phone", device.Send("tap 5"));
            device.Send("type 2 5185550142");
            device.Send("tap 3");
            var code = Regex.Match(server.State(), @"""5185550142"":\s*""(\d{4})""").Groups[1].Value;

            device.Send("type 3 " + (code == "0000" ? "1111" : "0000"));
            Assert.Contains("Confirmation Code is invalid", device.Send("tap 5"));
            device.Send("tap OK");

            device.Send("type 3 " + code);
            var main = device.Send("tap 5");
            Assert.Contains("tab: Calls", main);
            Assert.Contains("tab: Message", main);
        }
    }
}
