using System.Text.RegularExpressions;
using Xunit;

namespace CalbeVio.Tests
{
    /// <summary>Recent calls and one caller's history, on the seed's calls.</summary>
    public class CallsTests : IClassFixture<ServerFixture>
    {
        readonly ServerFixture server;

        public CallsTests(ServerFixture server) => this.server = server;

        static string Number(string screen, string pattern) => Regex.Match(screen, pattern).Groups[1].Value;

        // The delete column that Edit shows on the row of this number.
        static string DeleteOf(string screen, string number) =>
            Number(screen, @"row: [^\n]*" + number + @"[^\n]*\n(?:\s*\[\d+\] (?:swipe|tap): [^\n]*\n)*?\s*\[(\d+)\] tap: Grid");

        [Fact]
        public void The_calls_tabs_list_their_calls_and_Edit_deletes_one_on_the_server()
        {
            using var device = server.SignedInAndLinked("5185550141");
            Assert.Contains("row: Casey Morgan", device.Send("tap Out"));
            var calls = device.Send("tap In");
            Assert.Contains("row: Avery Chen | ", calls);
            Assert.Contains("| Sales Line | 3125550110 |", calls);

            var edit = device.Send("tap Edit");
            device.Send("tap " + DeleteOf(edit, "3125550110"));
            var after = device.Send("answer Yes");

            Assert.DoesNotContain("Avery Chen", after);
            Assert.DoesNotContain("\"masterId\":7006", server.State());
        }

        [Fact]
        public void A_callers_history_shows_the_voicemail_transcription_and_saves_a_new_caller_id_name_kept_after_a_delete()
        {
            using var device = server.SignedInAndLinked("5185550142");
            Assert.Contains("row: Jordan Lee | ", device.Send("tap Voice"));
            var history = device.Send("select 5125550142");
            Assert.Contains("label: Jordan Lee", history);

            var played = device.Send("select " + Number(history, @"\[(\d+)\] row: [^\n]*00:00:22"));
            Assert.Contains("Can we move Thursday's review to Friday morning?", played);

            device.Send("tap " + Number(played, @"\[(\d+)\] button: Edit"));
            device.Send("type 2 Jordan L");
            device.Send("type 2 Jordan Lane");
            var saved = device.Send("tap Save");

            Assert.Contains("label: Jordan Lane", saved);
            Assert.Contains("\"5125550142\":\"Jordan Lane\"", server.State());

            device.Send("back");
            var edit = device.Send("tap Edit");
            device.Send("tap " + DeleteOf(edit, "5125550142"));
            device.Send("answer Yes");
            var calls = device.Send("tap In");
            Assert.Contains("row: Jordan Lane | ", calls);
            Assert.DoesNotContain("Jordan Lee", calls);
        }

        [Fact]
        public void A_call_deleted_offline_is_deleted_on_the_server_at_the_next_refresh()
        {
            using var device = server.SignedInAndLinked("5185550143");
            device.Send("tap Missed");
            device.Send("network off");
            var edit = device.Send("tap Edit");
            device.Send("tap " + DeleteOf(edit, "2145550177"));
            Assert.DoesNotContain("2145550177", device.Send("answer Yes"));
            Assert.Contains("\"masterId\":7002", server.State());

            device.Send("network on");
            device.Send("refresh " + Number(edit, @"\[(\d+)\] list:"));

            Assert.DoesNotContain("\"masterId\":7002", server.State());
        }
    }
}
