using System.IO;
using Xunit;

namespace CalbeVio.Tests
{
    public class RestartTests : IClassFixture<ServerFixture>
    {
        readonly ServerFixture server;

        public RestartTests(ServerFixture server) => this.server = server;

        [Fact]
        public void A_second_start_with_the_same_data_folder_signs_in_against_the_server_and_shows_the_main_screen()
        {
            var data = DeviceSession.NewDataFolder();
            using (server.SignedInAndLinked("5185550136", data)) { }
            Assert.True(File.Exists(Path.Combine(data, "app", "CalbeVio.db3")));

            using var again = server.SignedInAndLinked("5185550136", data);
            var main = again.Send("screen");

            Assert.Contains("tab: Calls", main);
            Assert.Contains("toolbar: All Vumbers", main);
        }
    }
}
