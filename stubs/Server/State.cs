// Stand-in for the provider's API server (its account database, file store and token store), replaced here by a small
// working one: the state of the one account, kept in memory and loaded at start from seed.json, with the views that give
// it the shapes of the client's DTOs (BravetoAPI*.cs) and the helpers the endpoints share (numbers, dates, JSON, audio).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.Json.Serialization;

namespace StubServer
{
    // ---- entities (seed.json uses the same field names) ----

    public sealed class VirtualNumber
    {
        public string number, NickName, activePrivateNumber;
        public bool smsCapable, faxCapable;
        public List<string> assocPrivateNumbers = new List<string>();
        public List<Fwd> forwarding = new List<Fwd>();
        public JsonObject configure = new JsonObject();
    }

    /// <summary>A forwarding number of a virtual number (a Treatment of the client).</summary>
    public sealed class Fwd
    {
        public string id, alias, number;
        public int secsToRing = 20;
        public bool isWebPhone, active = true;
    }

    public sealed class Call
    {
        public int masterId, seconds;
        public string publicNumber, ani, callerIdName, destNumber, dir, subType, type = "voice", subStatus, flag, transcription, recording;
        public bool newContact;
        public double minutesAgo;
        [JsonIgnore] public DateTime At;
    }

    public sealed class Msg
    {
        public int messageId;
        public string messageDirection, messageText, mmsLinks, autoReply = "NONE";
        public double minutesAgo;
        [JsonIgnore] public DateTime At;
    }

    public sealed class SmsThread
    {
        public int threadId;
        public string publicNumber, destinationNumber, callerIdName;
        public List<Msg> messages = new List<Msg>();
        [JsonIgnore] public int updateId;
    }

    public sealed class Blocked
    {
        public int id, treatment;
        public string number, publicNumber, description;
        public bool accountBlock;
    }

    public sealed class SeedFile { public string name, speak, text; }

    public sealed class Article { public int id; public string title, body; }

    public sealed class StoredFile
    {
        public int id;
        public string name, original, contentType, publicNumber;
        public int fileType;
        [JsonIgnore] public byte[] bytes;
    }

    public sealed class Seed
    {
        public int accountNo;
        public JsonObject login, token, user, plan, numberPlan, sip, configureDefaults;
        public List<string> privateNumbers;
        public List<VirtualNumber> virtualNumbers;
        public List<Call> calls;
        public List<SmsThread> threads;
        public List<Blocked> blocked;
        public List<SeedFile> files;
        public List<Article> kbArticles;
        public Dictionary<string, List<string>> availableNumbers;
    }

    public sealed class State
    {
        public static readonly JsonSerializerOptions Json = new JsonSerializerOptions
        {
            IncludeFields = true,
            PropertyNamingPolicy = null,
            PropertyNameCaseInsensitive = true,
            ReadCommentHandling = JsonCommentHandling.Skip,
            AllowTrailingCommas = true,
            Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping,
        };
        static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

        public readonly object Gate = new object();
        public int AccountNo, TokenLifetime;
        public string UserName, Password;
        public JsonObject TokenInfo, User, Plan, NumberPlan, Sip, ConfigureDefaults;
        public List<string> PrivateNumbers;
        public List<VirtualNumber> Numbers;
        public List<Call> Calls;
        public List<SmsThread> Threads;
        public List<Blocked> BlockList;
        public Dictionary<int, Article> Articles;
        public Dictionary<string, List<string>> Available;
        public Dictionary<string, string> Reservations = new Dictionary<string, string>();   // reservationId -> number
        public Dictionary<string, StoredFile> Files = new Dictionary<string, StoredFile>(StringComparer.OrdinalIgnoreCase);
        public Dictionary<string, string> CallerIds = new Dictionary<string, string>();       // number -> caller id name
        public Dictionary<string, string> Otps = new Dictionary<string, string>();            // tn -> code sent
        public Dictionary<string, DateTime> AccessTokens = new Dictionary<string, DateTime>();
        public Dictionary<string, string> RefreshTokens = new Dictionary<string, string>();   // refresh token -> client_id
        public Dictionary<string, JsonObject> Registrations = new Dictionary<string, JsonObject>(); // uid -> notification registration
        public List<JsonObject> Events = new List<JsonObject>();   // applocation, devicenumber, getjwt, call-throughs, orders...
        public List<JsonObject> Logs = new List<JsonObject>();
        public readonly byte[] JwtKey = RandomNumberGenerator.GetBytes(32);
        int nextId = 1000, updateId;

        public int NextId() => ++nextId;
        public int NextUpdate() => ++updateId;

        public static State Load(string path)
        {
            var seed = JsonSerializer.Deserialize<Seed>(File.ReadAllText(path), Json);
            var now = DateTime.UtcNow;
            var s = new State
            {
                AccountNo = seed.accountNo,
                UserName = (string)seed.login["userName"],
                Password = (string)seed.login["password"],
                TokenInfo = seed.token ?? new JsonObject(),
                User = seed.user,
                Plan = seed.plan,
                NumberPlan = seed.numberPlan ?? new JsonObject(),
                Sip = seed.sip,
                ConfigureDefaults = seed.configureDefaults ?? new JsonObject(),
                PrivateNumbers = (seed.privateNumbers ?? new List<string>()).Select(N10).ToList(),
                Numbers = seed.virtualNumbers ?? new List<VirtualNumber>(),
                Calls = seed.calls ?? new List<Call>(),
                Threads = seed.threads ?? new List<SmsThread>(),
                BlockList = seed.blocked ?? new List<Blocked>(),
                Articles = (seed.kbArticles ?? new List<Article>()).ToDictionary(a => a.id),
                Available = seed.availableNumbers ?? new Dictionary<string, List<string>>(),
            };
            s.TokenLifetime = (int?)s.TokenInfo["expiresIn"] ?? 86400;
            s.User["accountNo"] = s.AccountNo;
            s.Plan["accountNo"] = s.AccountNo;
            s.Sip["accountNo"] = s.AccountNo;
            foreach (var c in s.Calls) c.At = now.AddMinutes(-c.minutesAgo);
            foreach (var t in s.Threads.Where(t => t.messages.Count > 0).OrderByDescending(t => t.messages.Min(m => m.minutesAgo)))
            {
                foreach (var m in t.messages) m.At = now.AddMinutes(-m.minutesAgo);
                t.messages.Sort((a, b) => a.messageId.CompareTo(b.messageId));
                t.updateId = s.NextUpdate();
            }
            foreach (var f in seed.files ?? new List<SeedFile>())
                s.AddFile(f.name, f.name, f.speak != null ? Speak(f.speak) : Encoding.UTF8.GetBytes(f.text ?? ""), null, 0);
            var ids = s.Calls.Select(c => c.masterId).Concat(s.Threads.Select(t => t.threadId))
                .Concat(s.Threads.SelectMany(t => t.messages).Select(m => m.messageId)).Concat(s.BlockList.Select(b => b.id))
                .Concat(s.Numbers.SelectMany(n => n.forwarding).Select(f => int.TryParse(f.id, out var i) ? i : 0));
            s.nextId = Math.Max(s.nextId, ids.DefaultIfEmpty(0).Max());
            foreach (var c in s.Calls.Where(c => !string.IsNullOrEmpty(c.callerIdName))) s.CallerIds[N10(c.dir == "OUTBOUND" ? c.destNumber : c.ani)] = c.callerIdName;
            return s;
        }

        // ---- numbers, dates, files ----

        /// <summary>The digits of a number (URI-escaped or formatted), without the leading 1 of a US number.</summary>
        public static string N10(string s)
        {
            if (string.IsNullOrEmpty(s)) return "";
            try { s = Uri.UnescapeDataString(s); } catch (Exception) { }
            var d = new string(s.Where(char.IsDigit).ToArray());
            return d.Length == 11 && d[0] == '1' ? d.Substring(1) : d;
        }
        public static bool Same(string a, string b) => N10(a) != "" && N10(a) == N10(b);
        public static string E164(string n) { n = N10(n); return n.Length == 10 ? "+1" + n : "+" + n; }
        public static string Human(string n) { n = N10(n); return n.Length == 10 ? $"({n[..3]}) {n[3..6]}-{n[6..]}" : n; }

        /// <summary>Dates as the client shows and parses them (ConvertAPIDateTimeToDateTime): "Today - 3:04 PM", "MM/dd/yyyy - h:mm tt".</summary>
        public static string Friendly(DateTime utc)
        {
            var l = utc.ToLocalTime();
            var d = l.Date == DateTime.Today ? "Today" : l.Date == DateTime.Today.AddDays(-1) ? "Yesterday" : l.ToString("MM/dd/yyyy", Inv);
            return d + " - " + l.ToString("h:mm tt", Inv);
        }
        public static string Iso(DateTime utc) => utc.ToString("yyyy-MM-dd'T'HH:mm:ss'Z'", Inv);

        /// <summary>The client's "d - t" query dates (e.g. "1/5/2024 - 3:04 PM"), as local time.</summary>
        public static DateTime? ParseDate(string s)
        {
            if (string.IsNullOrWhiteSpace(s)) return null;
            s = s.Replace(" - ", " ");
            if (DateTime.TryParse(s, CultureInfo.CurrentCulture, DateTimeStyles.AssumeLocal, out var d) || DateTime.TryParse(s, Inv, DateTimeStyles.AssumeLocal, out d))
                return d.ToUniversalTime();
            return null;
        }

        public StoredFile AddFile(string name, string original, byte[] bytes, string publicNumber, int fileType)
        {
            var f = new StoredFile { id = NextId(), original = original, bytes = bytes, publicNumber = publicNumber, fileType = fileType };
            f.name = name.Replace("{id}", f.id.ToString(Inv));   // a name may take the file's id
            new Microsoft.AspNetCore.StaticFiles.FileExtensionContentTypeProvider().TryGetContentType(name, out f.contentType);
            f.contentType ??= "application/octet-stream";
            Files[f.name] = f;
            return f;
        }

        /// <summary>A full URL under the file root for a stored file's name (values already URLs are kept).</summary>
        public string FileUrl(string baseUrl, string name) =>
            string.IsNullOrEmpty(name) ? null : name.Contains("://") ? name : $"{baseUrl}/api/file/{AccountNo}/{name}";

        /// <summary>Text to speech stand-in: a WAV (8 kHz, 16-bit mono) with one tone a word, so its length follows the text.</summary>
        public static byte[] Speak(string text)
        {
            const int rate = 8000;
            var pcm = new List<short>();
            foreach (var w in (text ?? "").Split(' ', StringSplitOptions.RemoveEmptyEntries).Take(300))
            {
                double f = 180 + w.Sum(ch => ch) % 220;
                int n = rate * (120 + 40 * Math.Min(w.Length, 8)) / 1000;
                for (int i = 0; i < n; i++) pcm.Add((short)(6000 * Math.Sin(Math.PI * i / n) * Math.Sin(2 * Math.PI * f * i / rate)));
                pcm.AddRange(new short[rate * 80 / 1000]);
            }
            if (pcm.Count == 0) pcm.AddRange(new short[rate / 2]);
            var ms = new MemoryStream();
            var bw = new BinaryWriter(ms);
            bw.Write(Encoding.ASCII.GetBytes("RIFF")); bw.Write(36 + pcm.Count * 2); bw.Write(Encoding.ASCII.GetBytes("WAVEfmt "));
            bw.Write(16); bw.Write((short)1); bw.Write((short)1); bw.Write(rate); bw.Write(rate * 2); bw.Write((short)2); bw.Write((short)16);
            bw.Write(Encoding.ASCII.GetBytes("data")); bw.Write(pcm.Count * 2);
            foreach (var v in pcm) bw.Write(v);
            bw.Flush();
            return ms.ToArray();
        }

        // ---- lookups ----

        public VirtualNumber FindNumber(string pn) => Numbers.FirstOrDefault(v => Same(v.number, pn));
        public string Alias(string pn) => FindNumber(pn)?.NickName;
        public string CallerId(string number) => CallerIds.TryGetValue(N10(number), out var n) ? n : null;

        public Blocked BlockedFor(string pn, string caller) =>
            BlockList.FirstOrDefault(b => Same(b.number, caller) && (b.accountBlock || Same(b.publicNumber, pn)));

        public static readonly Dictionary<int, string> BlockTreatments = new Dictionary<int, string>
            { { 1, "Voicemail" }, { 2, "Continuous Ringing" }, { 3, "Busy" }, { 4, "Fast Busy" }, { 5, "Out Of Service Message" } };

        public static readonly Dictionary<int, string> RouteTreatments = new Dictionary<int, string>
        {
            { 0, "Voicemail" }, { 1, "Forward to a single number" }, { 2, "Ring several numbers simultaneously" },
            { 3, "Ring several numbers in sequence" }, { 4, "Block" }, { 16, "Announcement" },
        };

        public int Route(VirtualNumber v) => (int?)Config(v, "routeCallSubTreatment") ?? 1;
        public JsonNode Config(VirtualNumber v, string key) => v.configure.ContainsKey(key) ? v.configure[key] : ConfigureDefaults[key];

        public SmsThread ThreadFor(string pn, string other, bool create)
        {
            var t = Threads.FirstOrDefault(x => Same(x.publicNumber, pn) && Same(x.destinationNumber, other));
            if (t == null && create)
                Threads.Add(t = new SmsThread { threadId = NextId(), publicNumber = N10(pn), destinationNumber = N10(other), callerIdName = CallerId(other) });
            return t;
        }
        public static string LookupKey(SmsThread t) => t.publicNumber + "-" + t.destinationNumber;

        public Msg AddMessage(SmsThread t, string direction, string text, string mmsLinks, string autoReply = "NONE")
        {
            var m = new Msg { messageId = NextId(), messageDirection = direction, messageText = text, mmsLinks = mmsLinks, autoReply = autoReply, At = DateTime.UtcNow };
            t.messages.Add(m);
            t.updateId = NextUpdate();
            return m;
        }

        public Call AddCall(string pn, string ani, string dest, string dir, string subType, int seconds = 0)
        {
            var c = new Call
            {
                masterId = NextId(), publicNumber = N10(pn), ani = N10(ani), destNumber = N10(dest), dir = dir, subType = subType,
                seconds = seconds, At = DateTime.UtcNow, subStatus = subType,
            };
            c.callerIdName = CallerId(dir == "OUTBOUND" ? dest : ani);
            var other = dir == "OUTBOUND" ? c.destNumber : c.ani;
            c.newContact = !Calls.Any(x => Same(x.ani, other) || Same(x.destNumber, other)) && !Threads.Any(t => Same(t.destinationNumber, other));
            Calls.Add(c);
            return c;
        }

        // ---- views in the client's DTO shapes ----

        public object CallView(Call c, string baseUrl) => new
        {
            c.masterId, c.ani, c.callerIdName, c.publicNumber, pnAlias = Alias(c.publicNumber), pN164 = E164(c.publicNumber),
            c.destNumber, ppnAlias = Alias(c.publicNumber), startTime = Friendly(c.At), startTimeUtc = Iso(c.At),
            duration = TimeSpan.FromSeconds(c.seconds).ToString(@"hh\:mm\:ss", Inv), c.dir, c.subType, c.type, c.subStatus, c.flag,
            c.newContact, recorded = c.recording != null, fileName = FileUrl(baseUrl, c.recording), c.transcription,
        };

        public object ThreadView(SmsThread t)
        {
            var last = t.messages.LastOrDefault();
            return new
            {
                t.threadId, t.updateId, accountNo = AccountNo, lookupKey = LookupKey(t), t.publicNumber, t.destinationNumber,
                lastMessageDirection = last?.messageDirection, lastMessageDate = last == null ? null : Friendly(last.At),
                lastMassageText = last?.messageText, pnAlias = Alias(t.publicNumber), callerIdName = t.callerIdName ?? CallerId(t.destinationNumber),
            };
        }

        public object MessageView(SmsThread t, Msg m) => new
        {
            t.threadId, m.messageId, messageDate = Friendly(m.At), m.messageDirection, m.messageText, m.autoReply, m.mmsLinks,
            virtualnumber = t.publicNumber, virtualnumber_E164 = E164(t.publicNumber), status = "DELIVRD", eventDateTime = Iso(m.At),
        };

        public object BlockedView(Blocked b) => new
        {
            b.id, b.number, formattedNumber = Human(b.number), treatment = b.treatment.ToString(Inv),
            treatmentName = BlockTreatments.TryGetValue(b.treatment, out var n) ? n : "", b.description, b.accountBlock, b.publicNumber,
        };

        public List<object> Treatments(VirtualNumber v) => v.forwarding.Select((f, i) => (object)new
        {
            seqNo = i + 1, f.id, description = string.IsNullOrEmpty(f.alias) ? Shown(f) : f.alias, f.isWebPhone, detail = f.number,
            friendlyDescription = (string.IsNullOrEmpty(f.alias) ? "" : f.alias + " ") + Shown(f), f.active, f.alias, f.secsToRing,
            deleteEnabled = v.forwarding.Count > 1, formattedAlias = f.alias,
        }).ToList();

        static string Shown(Fwd f) => f.isWebPhone ? f.number : Human(f.number);

        public object NumberDetailView(VirtualNumber v) => new
        {
            v.number, v.NickName, v.smsCapable, v.faxCapable, v.activePrivateNumber,
            currentTreatment = RouteTreatments.TryGetValue(Route(v), out var n) ? n : "", routeCallSubTreatment = Route(v).ToString(Inv),
            v.assocPrivateNumbers,
        };

        static readonly string[] FileKeys =
        {
            "inHoursVMGreetingFilename", "outHoursVMGreetingFilename", "musicOnHoldFilename", "inHoursMainGreetingFilename",
            "outHoursMainGreetingFilename", "announcementFilename", "inboundWhisperFilename", "screenCallsPromptFile",
        };

        public JsonObject ConfigureView(VirtualNumber v, string baseUrl)
        {
            var o = (JsonObject)ConfigureDefaults.DeepClone();
            foreach (var kv in v.configure) o[kv.Key] = kv.Value?.DeepClone();
            o["treatments"] = JsonSerializer.SerializeToNode(Treatments(v), Json);
            o["format10Digit"] = v.number;
            o["formatE164"] = E164(v.number);
            o["formatHuman"] = Human(v.number);
            o["alias"] = v.NickName;
            o["smsCapable"] = v.smsCapable;
            o["faxCapable"] = v.faxCapable;
            o["canDelete"] = Numbers.Count > 1;
            foreach (var k in FileKeys) o[k] = FileUrl(baseUrl, o[k]?.GetValueKind() == JsonValueKind.String ? (string)o[k] : null);
            return o;
        }

        public object Snapshot(string baseUrl) => new
        {
            accountNo = AccountNo, user = User, plan = Plan,
            numbers = Numbers.Select(v => new { detail = NumberDetailView(v), configure = ConfigureView(v, baseUrl) }),
            privateNumbers = PrivateNumbers,
            calls = Calls.OrderByDescending(c => c.At).Select(c => CallView(c, baseUrl)),
            threads = Threads.Select(t => new { thread = ThreadView(t), messages = t.messages.Select(m => MessageView(t, m)) }),
            blocked = BlockList.Select(BlockedView),
            registrations = Registrations.Values, sip = Sip, otps = Otps, reservations = Reservations,
            available = Available, callerIds = CallerIds,
            files = Files.Values.Select(f => new { f.id, f.name, f.original, f.contentType, f.publicNumber, f.fileType, size = f.bytes.Length, url = FileUrl(baseUrl, f.name) }),
            events = Events, logs = Logs, activeTokens = AccessTokens.Count(t => t.Value > DateTime.UtcNow),
        };
    }

    /// <summary>Reads the client's hand-built, lenient JSON bodies ({accountNo: 1, publicNumber: "%2B1..."}): unquoted keys get quotes.</summary>
    public static class Lenient
    {
        public static JsonNode Parse(string s)
        {
            if (string.IsNullOrWhiteSpace(s)) return null;
            var sb = new StringBuilder(s.Length + 32);
            char quote = '\0';
            char prev = '\0';   // last significant char outside strings
            for (int i = 0; i < s.Length; i++)
            {
                char ch = s[i];
                if (quote != '\0')
                {
                    sb.Append(ch);
                    if (ch == '\\' && i + 1 < s.Length) sb.Append(s[++i]);
                    else if (ch == quote) { quote = '\0'; prev = '"'; }
                    continue;
                }
                if (ch == '"') { quote = ch; sb.Append(ch); continue; }
                if ((prev == '{' || prev == ',') && (char.IsLetter(ch) || ch == '_' || ch == '$'))
                {
                    int j = i;
                    while (j < s.Length && (char.IsLetterOrDigit(s[j]) || s[j] == '_' || s[j] == '$')) j++;
                    int k = j;
                    while (k < s.Length && char.IsWhiteSpace(s[k])) k++;
                    if (k < s.Length && s[k] == ':')
                    {
                        sb.Append('"').Append(s, i, j - i).Append('"');
                        i = j - 1;
                        prev = '"';
                        continue;
                    }
                }
                sb.Append(ch);
                if (!char.IsWhiteSpace(ch)) prev = ch;
            }
            return JsonNode.Parse(sb.ToString(), new JsonNodeOptions { PropertyNameCaseInsensitive = true },
                new JsonDocumentOptions { AllowTrailingCommas = true });
        }
    }
}
