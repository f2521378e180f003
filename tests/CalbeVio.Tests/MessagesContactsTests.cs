using System.Net.Http;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Xunit;

namespace CalbeVio.Tests
{
    public class MessagesContactsTests : IClassFixture<ServerFixture>
    {
        readonly ServerFixture server;

        public MessagesContactsTests(ServerFixture server) => this.server = server;

        [Fact]
        public void A_contact_added_from_the_dial_pad_is_found_in_Contacts()
        {
            using var device = server.SignedInAndLinked("5185550141");
            device.Send("tap Dial Pad");
            Assert.Contains("ADD CONTACTS", device.Send("tap 7"));
            device.Send("type Name Riley");
            device.Send("type Nick Name Stone");
            device.Send("type Number 5125550188");
            device.Send("tap Save Contact");

            Assert.Contains("row: Riley Stone | 5125550188", device.Send("tap Contacts"));
        }

        [Fact]
        public void An_e_mail_and_a_web_address_in_a_text_open_as_written()
        {
            using var device = server.SignedInAndLinked("5185550144");
            device.Send("tap Message");
            device.Send("select Jordan Lee");
            device.Send("type Type your message here Mail sam@example.com or see https://example.com/Path");
            device.Send("tap Button");
            Assert.Contains("choice: Send Mail to : sam@example.com", device.Send("tap Mail sam@example.com or see https://example.com/Path"));
            Assert.Contains("notice open: mailto:sam@example.com", device.Send("answer Send Mail to : sam@example.com"));
            device.Send("tap Mail sam@example.com or see https://example.com/Path");
            Assert.Contains("notice open: https://example.com/Path", device.Send("answer Open https://example.com/Path"));
        }

        [Fact]
        public async Task A_picture_the_server_does_not_have_is_not_shown_as_downloaded()
        {
            using (var client = new HttpClient())
                await client.PostAsync(server.Url + "/control/inbound-text", new StringContent(
                    "{\"from\":\"3125550177\",\"to\":\"5125550101\",\"text\":\"Photo of the van\",\"mmsLinks\":\"van.jpg\"}", Encoding.UTF8, "application/json"));
            using var device = server.SignedInAndLinked("5185550145");
            device.Send("tap Message");
            Assert.Contains("button: Download", device.Send("select Photo of the van"));

            var after = device.Send("tap Download");
            Assert.Contains("Unable to download the file from the server.", after);
            Assert.Contains("button: Download", device.Send("wait 1000"));
        }

        [Fact]
        public async Task Threads_are_listed_a_picture_thread_opens_and_takes_new_texts_after_a_send_and_a_thread_is_deleted()
        {
            using var device = server.SignedInAndLinked("5185550142");
            var list = device.Send("tap Message");
            Assert.Matches(@"row: Casey Morgan \| [^|]+ \| 5125550163 \| Main Office \| Looks good!", list);
            Assert.Contains("row: Jordan Lee", list);

            var thread = device.Send("select Casey Morgan");
            Assert.Contains("row: Here is the storefront mockup", thread);
            Assert.Contains("row: Looks good!", thread);
            device.Send("type Type your message here On my way");
            Assert.Contains("row: On my way", device.Send("tap Button"));

            using (var client = new HttpClient())
                await client.PostAsync(server.Url + "/control/inbound-text", new StringContent(
                    "{\"from\":\"5125550163\",\"to\":\"5125550101\",\"text\":\"The sign\",\"mmsLinks\":\"storefront.svg\"}", Encoding.UTF8, "application/json"));
            Assert.Contains("row: The sign", device.Send("wait 12000"));

            device.Send("back");
            var edit = device.Send("tap Edit");
            var delete = Regex.Match(edit, @"row: Casey Morgan[^\n]*\n(?:\s*\[\d+\] (?:swipe|tap): [^\n]*\n)*?\s*\[(\d+)\] tap: Grid").Groups[1].Value;
            Assert.Contains("Delete conversation with", device.Send("tap " + delete));
            var after = device.Send("answer Yes");

            Assert.DoesNotContain("row: Casey Morgan", after);
            Assert.Contains("row: Jordan Lee", after);
            Assert.DoesNotMatch(@"""threadId"":\s*502\b", server.State());
        }
    }
}
