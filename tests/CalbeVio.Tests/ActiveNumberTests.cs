using Xunit;

namespace CalbeVio.Tests
{
    public class ActiveNumberTests : IClassFixture<ServerFixture>
    {
        readonly ServerFixture server;

        public ActiveNumberTests(ServerFixture server) => this.server = server;

        [Fact]
        public void Choosing_a_number_in_the_toolbar_picker_makes_it_the_active_number()
        {
            using var device = server.SignedInAndLinked("5185550135");
            var picker = device.Send("tap All Vumbers");
            Assert.Contains("row: Main Office", picker);

            var screen = device.Send("select Main Office");

            Assert.Contains("toolbar: Main Office", screen);
            Assert.DoesNotContain("toolbar: All Vumbers", screen);
        }
    }
}
