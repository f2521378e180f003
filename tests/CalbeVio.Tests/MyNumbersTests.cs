using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.RegularExpressions;
using Xunit;

namespace CalbeVio.Tests
{
    public class MyNumbersTests
    {
        // Taps the item printed as "[N] KIND: TEXT" on the screen given.
        static string Tap(DeviceSession.Live device, string screen, string item) =>
            device.Send("tap " + Regex.Match(screen, @"\[(\d+)\] " + Regex.Escape(item)).Groups[1].Value);

        static JsonElement Number(ServerFixture server, string number) =>
            JsonDocument.Parse(server.State()).RootElement.GetProperty("numbers").EnumerateArray()
                .Select(n => n.GetProperty("detail")).FirstOrDefault(d => d.GetProperty("number").GetString() == number);

        [Fact]
        public void My_numbers_changes_the_forwarding_number_and_the_nickname_and_removes_a_number()
        {
            using var server = new ServerFixture();
            using var device = server.SignedInAndLinked("5185550161");
            device.Send("menu");
            var screen = device.Send("select My Numbers");
            Assert.Contains("row: Number | (512) 555-0101 | Nickname | Main Office | Forwarding Number | 5125550199", screen);

            screen = Tap(device, screen, "tap: 5125550199");
            Assert.Contains("label: Change Forwarding Number", screen);
            Tap(device, screen, "tap: (512) 555-0188");
            screen = device.Send("tap Save");
            Assert.Contains("Main Office | Forwarding Number | 5125550188", screen);
            Assert.Equal("5125550188", Number(server, "5125550101").GetProperty("activePrivateNumber").GetString());

            device.Send("tap 6");
            device.Send("tap Settings");
            device.Send("tap Edit");
            device.Send("type Nickname Sales Line");
            Assert.Contains("The nickname \"Sales Line\" is already in use.", device.Send("tap Save"));
            device.Send("tap OK");
            device.Send("type Nickname Head Office");
            device.Send("tap Save");
            Assert.Equal("Head Office", Number(server, "5125550101").GetProperty("NickName").GetString());
            device.Send("back");
            screen = device.Send("back");
            Assert.Contains("Nickname | Head Office", screen);

            screen = device.Send("type 2 737");
            Assert.Contains("list: 1 rows", screen);
            device.Send("tap 6");
            device.Send("tap Settings");
            device.Send("tap Remove this number");
            device.Send("type 2 confirm");
            screen = device.Send("tap OK");
            Assert.Contains("label: (1)", screen);
            Assert.Contains("No Active Number Found", screen);
            Assert.Equal(JsonValueKind.Undefined, Number(server, "7375550102").ValueKind);
            screen = device.Send("type 2");
            Assert.Contains("list: 1 rows", screen);
            Assert.DoesNotContain("(737) 555-0102", screen);
        }

        [Fact]
        public void A_number_is_bought_through_search_review_and_order_only_while_the_plan_allows_one()
        {
            using (var shipped = new ServerFixture())
            using (var device = shipped.SignedInAndLinked("5185550162"))
            {
                device.Send("menu");
                device.Send("select My Numbers");
                Assert.Contains("label: Upgrade your plan", device.Send("tap 1"));
            }

            using var server = new ServerFixture(Path.Combine(DeviceSession.Root, "tests", "CalbeVio.Tests", "seed-one-more-number.json"));
            using var buyer = server.SignedInAndLinked("5185550163");
            buyer.Send("menu");
            buyer.Send("select My Numbers");
            var screen = buyer.Send("tap 1");
            Assert.Contains("toolbar: Review (disabled)", screen);
            Assert.Contains("button: Search (disabled)", buyer.Send("type Area 20"));
            buyer.Send("type Area 5x2");
            Assert.Contains("Please enter a valid Area Code", buyer.Send("tap Search"));
            buyer.Send("type Area 206");
            screen = buyer.Send("tap Search");
            Assert.Contains("button: (206) 555-0321", screen);
            screen = Tap(buyer, screen, "button: (206) 555-0321");
            Assert.Contains("label: 1 selected", screen);
            Assert.Contains("toolbar: Review\n", screen.Replace("\r", ""));

            screen = buyer.Send("tap Review");
            Assert.Contains("(206) 555-0321 | Included in Plan | Forwarded To | Select forwarding number", screen);
            screen = buyer.Send("tap Select forwarding number");
            screen = Tap(buyer, screen, "tap: 5125550188");
            Assert.Contains("Forwarded To | (512) 555-0188", screen);
            screen = buyer.Send("tap Order Number");
            Assert.Contains("You added Braveto Number to your account successfully", screen);
            Assert.Equal("5125550188", Number(server, "2065550321").GetProperty("activePrivateNumber").GetString());

            screen = buyer.Send("tap Configure Number");
            Assert.Contains("label: (3)", screen);
            Assert.Contains("row: Number | (206) 555-0321", screen);
            Assert.Contains("label: Upgrade your plan", buyer.Send("tap 1"));
        }

        [Fact]
        public void Unselecting_a_searched_number_releases_its_own_reservation()
        {
            var seed = Path.GetTempFileName();
            File.WriteAllText(seed, File.ReadAllText(Path.Combine(DeviceSession.Root, "tests", "CalbeVio.Tests", "seed-one-more-number.json")).Replace("\"pnMaximum\": 1", "\"pnMaximum\": 2"));
            using var server = new ServerFixture(seed);
            using var buyer = server.SignedInAndLinked("5185550164");
            buyer.Send("menu");
            buyer.Send("select My Numbers");
            buyer.Send("tap 1");
            buyer.Send("type Area 206");
            var screen = buyer.Send("tap Search");
            screen = Tap(buyer, screen, "button: (206) 555-0321");
            screen = Tap(buyer, screen, "button: (206) 555-0320");
            Assert.Contains("label: 2 selected", screen);
            screen = Tap(buyer, screen, "button: (206) 555-0321");
            Assert.Contains("label: 1 selected", screen);
            var reserved = JsonDocument.Parse(server.State()).RootElement.GetProperty("reservations").EnumerateObject().Select(r => r.Value.GetString());
            Assert.Equal(new[] { "2065550320" }, reserved);
        }
    }
}
