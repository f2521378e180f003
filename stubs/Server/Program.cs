// Stand-in for the provider's API server (the app API under /api/v1.2/account/, the OAuth token endpoint, the file root
// /api/file/ and the log receiver), replaced here by a small working one on 127.0.0.1: every endpoint that BravetoAPI
// (003_CalbeVio/src/Helper/BravetoAPI*.cs) and AppLogging call, at the paths the client builds from its local API root, plus
// control endpoints that play the outside world (/control/...). State: State.cs, loaded from seed.json. See README.md.
//   Server [--urls http://127.0.0.1:5080] [--seed FILE]
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;

namespace StubServer
{
    public delegate object Handler(Ctx c);

    /// <summary>One request: its body (lenient JSON or form fields), uploaded files and query.</summary>
    public sealed class Ctx
    {
        public HttpContext Http;
        public JsonNode Body;
        public List<(string name, byte[] bytes)> Files = new List<(string, byte[])>();

        public string Q(string n) { var v = Http.Request.Query[n]; return v.Count == 0 ? null : v[0]; }
        /// <summary>A body field as text (numbers and booleans as their JSON text), else the query parameter.</summary>
        public string B(string n) => Str(Body is JsonObject o && o.TryGetPropertyValue(n, out var v) ? v : null) ?? Q(n);
        public static string Str(JsonNode n) => n == null ? null : n.GetValueKind() == JsonValueKind.String ? (string)n : n.ToJsonString();
        public int I(string n, int def = 0) => int.TryParse(B(n)?.Trim('"', ' '), out var i) ? i : def;
        public bool Truthy(string n) => (B(n) ?? "").Trim().ToLowerInvariant() is "true" or "1" or "on" or "yes" or "enable" or "enabled" or "active";
        public string Pn => State.N10(B("publicNumber"));
        public string BaseUrl => $"{Http.Request.Scheme}://{Http.Request.Host}";
    }

    public static class Program
    {
        static State S;
        static WebApplication App;
        const string A = "/api/v1.2/account/{accountNo:int}/";
        static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

        public static void Main(string[] args)
        {
            var builder = WebApplication.CreateBuilder(args);
            if (string.IsNullOrEmpty(builder.Configuration["urls"])) builder.WebHost.UseUrls("http://127.0.0.1:5080");
            builder.Logging.AddFilter("Microsoft.AspNetCore", LogLevel.Warning);
            var seed = builder.Configuration["seed"] ?? Path.Combine(AppContext.BaseDirectory, "seed.json");
            S = State.Load(seed);
            App = builder.Build();
            App.Use(async (http, next) =>
            {
                await next();
                if (!http.Request.Path.StartsWithSegments("/LogReceiverService.svc"))
                    Console.WriteLine($"{http.Request.Method} {http.Request.Path}{http.Request.QueryString} -> {http.Response.StatusCode}");
            });
            MapApi();
            MapControl();
            App.Lifetime.ApplicationStarted.Register(() => Console.WriteLine(
                $"seed {seed}: account {S.AccountNo}, user {S.UserName}; API root <url>/api/v1.2/account/ (e.g. {string.Join(", ", App.Urls.Select(u => u + "/api/v1.2/account/"))})"));
            App.Run();
        }

        // ---- plumbing ----

        static void On(string verb, string path, Handler h, bool auth = true) =>
            App.MapMethods(path, new[] { verb }, (RequestDelegate)(http => Run(http, auth, h)));

        /// <summary>Reads the body, then (under the state's lock) checks the bearer token and runs the handler; a handler's
        /// plain value is sent as JSON ("success" as a JSON string, true as true).</summary>
        static async Task Run(HttpContext http, bool auth, Handler h)
        {
            var c = new Ctx { Http = http };
            try
            {
                if (http.Request.HasFormContentType)
                {
                    var form = await http.Request.ReadFormAsync();
                    var o = new JsonObject(new JsonNodeOptions { PropertyNameCaseInsensitive = true });
                    foreach (var kv in form) o[kv.Key] = kv.Value.ToString();
                    c.Body = o;
                    foreach (var f in form.Files)
                    {
                        var ms = new MemoryStream();
                        await f.CopyToAsync(ms);
                        c.Files.Add((f.FileName, ms.ToArray()));
                    }
                }
                else
                {
                    var text = (await new StreamReader(http.Request.Body).ReadToEndAsync()).Trim();
                    if (text.StartsWith('{') || text.StartsWith('[')) c.Body = Lenient.Parse(text);
                    else if (text != "")   // form text sent without its content type
                    {
                        var o = new JsonObject(new JsonNodeOptions { PropertyNameCaseInsensitive = true });
                        foreach (var kv in Microsoft.AspNetCore.WebUtilities.QueryHelpers.ParseQuery(text)) o[kv.Key] = kv.Value.ToString();
                        c.Body = o;
                    }
                }
            }
            catch (Exception ex)
            {
                await Fail(400, "The request body could not be read: " + ex.Message).ExecuteAsync(http);
                return;
            }
            IResult result;
            lock (S.Gate)
            {
                object r = auth ? CheckAuth(http) : null;
                if (r == null)
                {
                    try { r = h(c); }
                    catch (Exception ex) { Console.WriteLine(ex); r = Fail(500, ex.Message); }
                }
                result = r as IResult ?? Results.Text(JsonSerializer.Serialize(r, State.Json), "application/json", Encoding.UTF8);
            }
            await result.ExecuteAsync(http);
        }

        static IResult Fail(int status, string message) => Results.Json(new { message }, State.Json, statusCode: status);

        static IResult CheckAuth(HttpContext http)
        {
            var h = http.Request.Headers.Authorization.ToString();
            var token = h.StartsWith("Bearer ", StringComparison.OrdinalIgnoreCase) ? h.Substring(7).Trim() : null;
            if (token == null || !S.AccessTokens.TryGetValue(token, out var expires) || expires < DateTime.UtcNow)
                return Fail(401, "Authorization has been denied for this request.");
            if (http.Request.RouteValues.TryGetValue("accountNo", out var a) && Convert.ToString(a, Inv) != S.AccountNo.ToString(Inv))
                return Fail(403, $"The signed-in user has no access to account {a}.");
            return null;
        }

        static HashSet<int> Ids(string list) =>
            (list ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries)
                .Select(x => int.TryParse(x, out var i) ? i : -1).ToHashSet();

        static IEnumerable<T> Page<T>(Ctx c, List<T> list)
        {
            int len = int.TryParse(c.Q("pageLength"), out var l) && l > 0 ? l : 20;
            int skip = int.TryParse(c.Q("firstrow"), out var fr) && fr > 0 ? fr : int.TryParse(c.Q("pageIndex"), out var pi) && pi > 0 ? pi * len : 0;
            return list.Skip(skip).Take(len);
        }

        static object Event(string kind, Ctx c, string say = null)
        {
            var o = c.Body is JsonObject b ? (JsonObject)b.DeepClone() : new JsonObject();
            o["event"] = kind;
            o["at"] = State.Iso(DateTime.UtcNow);
            S.Events.Add(o);
            Console.WriteLine($"{kind}: {say ?? o.ToJsonString(State.Json)}");
            return true;
        }

        static string NewToken() => Convert.ToBase64String(RandomNumberGenerator.GetBytes(32)).TrimEnd('=').Replace('+', '-').Replace('/', '_');
        static string B64(byte[] b) => Convert.ToBase64String(b).TrimEnd('=').Replace('+', '-').Replace('/', '_');

        /// <summary>Seconds that the access tokens siptwilio/getjwt hands out stay valid (POST /control/jwt {lifetime}).</summary>
        static long JwtLifetime = 3600;

        /// <summary>A Twilio-style access token (HS256 with the server's key), valid JwtLifetime (one hour).</summary>
        static string Jwt(string identity, string pushCredentialSid)
        {
            // A Twilio access token carries the Twilio API key SID as iss and the account SID as
            // sub, and is signed with that key's secret. Here iss is the fixed "SKlocal", sub is
            // "AC" followed by the account number, jti is built from "SKlocal" and the issue time,
            // and the signature uses S.JwtKey.
            long iat = DateTimeOffset.UtcNow.ToUnixTimeSeconds(), exp = iat + JwtLifetime;
            string Part(object o) => B64(JsonSerializer.SerializeToUtf8Bytes(o, State.Json));
            var head = Part(new { alg = "HS256", typ = "JWT", cty = "twilio-fpa;v=1" });
            var body = Part(new
            {
                jti = $"SKlocal-{iat}", iss = "SKlocal", sub = $"AC{S.AccountNo}", iat, exp,
                grants = new { identity, voice = new { incoming = new { allow = true }, outgoing = new { application_sid = "APlocal" }, push_credential_sid = pushCredentialSid } },
            });
            return head + "." + body + "." + B64(HMACSHA256.HashData(S.JwtKey, Encoding.ASCII.GetBytes(head + "." + body)));
        }

        // ---- the API ----

        static void MapApi()
        {
            // OAuth token endpoint (BravetoAPI.Login, Refresh): form body, Body_Auth / Body_Refresh.
            On("POST", "/token", Token, auth: false);
            On("GET", "/api/v1.2/user", c => S.User);
            On("GET", "/api/v1.2/account/auth/{accountNo:int}", c =>
            {
                var p = (JsonObject)S.Plan.DeepClone();
                p["bravetoCnt"] = S.Numbers.Count;
                return p;
            });
            On("GET", "/api/v1.2/account/kbarticle/{id:int}", c =>
                S.Articles.TryGetValue(Convert.ToInt32(c.Http.Request.RouteValues["id"], Inv), out var a) ? a : Fail(404, "No such article."));

            On("GET", A + "sip/credentials", c => S.Sip);
            On("POST", A + "siptwilio/getjwt", c =>
            {
                var reg = (string)S.Sip["registrationName"];
                Event("getjwt", c, $"Twilio token for {reg}");
                return new { jwt = Jwt(reg, c.B("pushCredentialSid")), regUserName = reg };
            });

            // Calls (activity records)
            On("GET", A + "activity", c =>
            {
                var pn = State.N10(c.Q("publicNumber"));
                var ani = State.N10(c.Q("ani"));
                DateTime? from = State.ParseDate(c.Q("startDate")), to = State.ParseDate(c.Q("endDate"));
                var mine = S.Calls.Where(x => pn == "" || State.Same(x.publicNumber, pn)).ToList();
                var f = mine.Where(x => TypeOk(x, c.Q("callTypeFilter")) && DirOk(x, c.Q("callDirection"))
                    && (ani == "" || State.Same(x.ani, ani) || State.Same(x.destNumber, ani)) && (from == null || x.At >= from) && (to == null || x.At <= to));
                f = string.Equals(c.Q("sortOrder"), "ASC", StringComparison.OrdinalIgnoreCase) ? f.OrderBy(x => x.At) : f.OrderByDescending(x => x.At);
                var list = f.ToList();
                return new
                {
                    draw = 1, totalRecordCnt = mine.Count, filteredRecordCnt = list.Count, totalVoicemailCnt = mine.Count(x => x.subType == "vm"),
                    activityRecords = Page(c, list).Select(x => S.CallView(x, c.BaseUrl)).ToList(),
                };
            });
            On("DELETE", A + "activity", c =>
            {
                var ids = Ids(c.Q("callIds"));
                Console.WriteLine($"calls deleted: {S.Calls.RemoveAll(x => ids.Contains(x.masterId))} of {c.Q("callIds")}");
                return "Success";
            });
            On("POST", A + "activity/callerid", c =>
            {
                var ani = State.N10(c.B("ani"));
                if (ani == "") return Fail(400, "ani is required.");
                var name = c.B("callerIdName");
                S.CallerIds[ani] = name;
                foreach (var x in S.Calls.Where(x => State.Same(x.dir == "OUTBOUND" ? x.destNumber : x.ani, ani))) x.callerIdName = name;
                foreach (var t in S.Threads.Where(t => State.Same(t.destinationNumber, ani))) t.callerIdName = name;
                Console.WriteLine($"caller id of {ani}: {name}");
                return true;
            });

            // Block list
            On("GET", A + "blockedlist", c => S.BlockList.Select(S.BlockedView).ToList());
            On("POST", A + "blockcaller/add", c =>
            {
                var call = S.Calls.FirstOrDefault(x => x.masterId == c.I("callId"));
                if (call == null) return Fail(404, "No such call.");
                var r = Block(c, call.publicNumber, call.dir == "OUTBOUND" ? call.destNumber : call.ani);
                return r as IResult ?? (object)true;
            });
            On("POST", A + "blockcaller/addbyani", c => Block(c, c.Pn, c.B("ani")) as IResult ?? BlockedList());
            On("POST", A + "blockcaller/update", c =>
            {
                var b = S.BlockList.FirstOrDefault(x => x.id == c.I("id"));
                if (b == null) return Fail(404, "No such blocked number.");
                int treatment = c.I("treatment", b.treatment);
                if (!State.BlockTreatments.ContainsKey(treatment)) return Fail(400, "Unknown treatment.");
                var number = State.N10(c.B("numberToBlock"));
                if (number != "") b.number = number;
                if (c.Pn != "") b.publicNumber = c.Pn;
                b.description = c.B("description");
                b.accountBlock = c.Truthy("accountBlock");
                b.treatment = treatment;
                Console.WriteLine($"block {b.id} updated: {b.number} ({State.BlockTreatments[b.treatment]})");
                return BlockedList();
            });
            On("POST", A + "blockcaller/delete", c =>
            {
                if (S.BlockList.RemoveAll(x => x.id == c.I("id")) == 0) return Fail(404, "No such blocked number.");
                Console.WriteLine($"block {c.I("id")} deleted");
                return BlockedList();
            });

            // Texts
            On("GET", A + "message", c =>
            {
                var pn = State.N10(c.Q("publicNumber"));
                DateTime? from = State.ParseDate(c.Q("startDate")), to = State.ParseDate(c.Q("endDate"));
                int last = int.TryParse(c.Q("lastUpdateId"), out var u) ? u : 0;
                var mine = S.Threads.Where(t => t.messages.Count > 0 && (pn == "" || State.Same(t.publicNumber, pn))).ToList();
                var list = mine.Where(t => t.updateId > last && (from == null || t.messages[^1].At >= from) && (to == null || t.messages[^1].At <= to))
                    .OrderByDescending(t => t.messages[^1].At).ToList();
                return new { draw = 1, totalRecordCnt = mine.Count, filteredRecordCnt = list.Count, smsMessageThreads = Page(c, list).Select(S.ThreadView).ToList() };
            });
            On("GET", A + "message/ping", c =>
            {
                var pn = State.N10(c.Q("publicNumber"));
                int last = int.TryParse(c.Q("lastUpdateId"), out var u) ? u : 0;
                return S.Threads.Any(t => (pn == "" || State.Same(t.publicNumber, pn)) && t.updateId > last);
            });
            On("GET", A + "message/thread", c =>
            {
                var key = c.Q("lookupKey") ?? "";
                var t = S.Threads.FirstOrDefault(x => State.LookupKey(x) == key) ?? S.Threads.FirstOrDefault(x => State.Same(x.destinationNumber, key));
                int from = int.TryParse(c.Q("fromMessageId"), out var f) ? f : 0;
                return t == null ? new List<object>() : t.messages.Where(m => m.messageId > from).Select(m => S.MessageView(t, m)).ToList();
            });
            On("POST", A + "message/send", c =>
            {
                var v = S.FindNumber(c.Pn);
                if (v == null) return Fail(404, "This number is not on the account.");
                if (!v.smsCapable) return Fail(400, "This number cannot send texts.");
                var to = State.N10(c.B("ani"));
                if (to.Length < 3) return Fail(400, "The recipient's number is not valid.");
                string links = null;
                var uploads = c.B("uploadids");
                if (!string.IsNullOrWhiteSpace(uploads))
                {
                    var names = new List<string>();
                    foreach (var id in uploads.Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries))
                    {
                        var f = S.Files.Values.FirstOrDefault(x => x.id.ToString(Inv) == id);
                        if (f == null) return Fail(400, $"No upload {id}.");
                        names.Add(f.name);
                    }
                    links = string.Join(",", names);
                }
                var text = c.B("message") ?? "";
                if (text == "" && links == null) return Fail(400, "The message is empty.");
                var t = S.ThreadFor(v.number, to, true);
                S.AddMessage(t, "Outbound", text, links);
                Console.WriteLine($"text from {v.number} to {to}: {text}{(links == null ? "" : " [" + links + "]")}");
                return true;
            });
            On("DELETE", A + "message/marked", c =>
            {
                var ids = Ids(c.Q("threadIds"));
                Console.WriteLine($"threads deleted: {S.Threads.RemoveAll(t => ids.Contains(t.threadId))} of {c.Q("threadIds")}");
                return "Success";
            });

            // Numbers, device, push
            On("GET", A + "virtualnumber", c => S.Numbers.Select(v => new { v.number, number_E164 = State.E164(v.number), v.NickName, v.smsCapable }).ToList());
            On("GET", A + "virtualnumbers", c => S.Numbers.Select(S.NumberDetailView).ToList());
            On("POST", A + "applocation", c => Event("applocation", c));
            On("POST", A + "devicenumber", c => Event("devicenumber", c));
            On("POST", A + "notification", c => Register(c, "register"));
            On("PUT", A + "notification", c => Register(c, "update"));
            On("DELETE", A + "notification", c =>
            {
                var uid = c.B("uid") ?? "";
                bool had = S.Registrations.Remove(uid);
                Console.WriteLine($"notification sign-out: uid {uid}, user {c.B("username")}{(had ? "" : " (was not registered)")}");
                return "success";
            });
            On("POST", A + "push/token", c =>
            {
                S.Sip["pushTokenLast"] = S.Sip["pushToken"]?.DeepClone();
                S.Sip["pushToken"] = c.B("token");
                S.Sip["pushType"] = c.B("pushType");
                S.Sip["clientVersion"] = c.B("clientVersion");
                S.Sip["pushSandBox"] = c.Truthy("pushSandBox");
                S.Sip["lastPushDate"] = State.Iso(DateTime.UtcNow);
                if (c.Truthy("clearBadgeCount")) S.Sip["badgeCnt"] = 0;
                Console.WriteLine($"push token ({c.B("pushType")}) for {c.B("registrationName")}: {c.B("token")}");
                return true;
            });
            On("GET", A + "validatetn", c =>
            {
                var raw = c.Q("tn");
                var tn = State.N10(raw);
                if (tn.Length != 10) return new { result = false, otpRequired = false };
                var otp = c.Q("otp");
                if (otp == null)
                {
                    var code = RandomNumberGenerator.GetInt32(0, 10000).ToString("D4", Inv);   // the app takes four digits
                    S.Otps[tn] = code;
                    Console.WriteLine($"code for {raw}: {code}");
                    return new { result = true, otpRequired = true };
                }
                if (!S.Otps.TryGetValue(tn, out var sent) || sent != otp.Trim()) return new { result = false, otpRequired = true };
                S.Otps.Remove(tn);
                if (!S.PrivateNumbers.Contains(tn)) S.PrivateNumbers.Add(tn);
                Console.WriteLine($"{raw} validated");
                return new { result = true, otpRequired = false };
            });

            // Buying and removing numbers
            On("GET", A + "publicnumber/available", c =>
            {
                var area = State.N10(c.Q("areaCode"));
                area = area.Length > 3 ? area[..3] : area;
                int qty = int.TryParse(c.Q("quantity"), out var q) && q > 0 ? q : 10;
                var reserved = S.Reservations.Values.ToHashSet();
                var list = S.Available.TryGetValue(area, out var l) ? l.Where(n => !reserved.Contains(n)).Take(qty) : Enumerable.Empty<string>();
                return list.Select(n => Purchase(n, null)).ToList();
            });
            On("GET", A + "publicnumber/getaddpublicnumberworkflow", c => Workflow());
            On("GET", A + "publicnumber/reserve", c =>
            {
                var n = State.N10(c.Q("reserationtns") ?? c.Q("reservationtns"));
                if (!InStock(n)) return Fail(404, "The number is no longer available.");
                if (S.Reservations.ContainsValue(n)) return Fail(409, "The number is already reserved.");
                var id = "R" + S.NextId().ToString(Inv);
                S.Reservations[id] = n;
                Console.WriteLine($"reserved {n}: {id}");
                return new[] { Purchase(n, id) };
            });
            On("DELETE", A + "publicnumber/reserve", c =>
                S.Reservations.Remove(c.Q("reservationId") ?? "") ? true : Fail(404, "No such reservation."));
            On("POST", A + "publicnumber/order", Order);
            On("DELETE", A + "publicnumber", c =>
            {
                var v = S.FindNumber(c.Pn);
                if (v == null) return Fail(404, "This number is not on the account.");
                if (S.Numbers.Count <= 1) return Fail(400, "The account's last number cannot be removed.");
                S.Numbers.Remove(v);
                var area = v.number.Length >= 3 ? v.number[..3] : v.number;
                if (!S.Available.TryGetValue(area, out var l)) S.Available[area] = l = new List<string>();
                l.Add(v.number);
                Console.WriteLine($"number removed: {v.number} ({v.NickName})");
                return true;
            });

            // Configuration of a number
            Setting("description", (c, v) =>
            {
                var nick = (c.B("description") ?? "").Trim();
                if (nick.Length > 30) return Fail(400, "A nickname can have at most 30 characters.");
                if (nick != "" && (nick.Equals("All Vumbers", StringComparison.OrdinalIgnoreCase)
                    || S.Numbers.Any(x => x != v && string.Equals(x.NickName, nick, StringComparison.OrdinalIgnoreCase))))
                    return Fail(400, $"The nickname \"{nick}\" is already in use.");
                v.NickName = nick;
                return Said($"nickname of {v.number}: {nick}");
            });
            Setting("transcription", (c, v) => Set(v, "transcribeVoicemail", c.Truthy("active")));
            Setting("UseInhoursSchedule", (c, v) => Set(v, "useSchedule", c.Truthy("treatment")));
            Setting("InhoursSchedule", (c, v) =>
            {
                var days = (c.Body?["inHoursScheduleDays"] as JsonArray)?.Select(d => Ctx.Str(d)?.Trim().ToLowerInvariant()).Where(d => !string.IsNullOrEmpty(d)).ToList();
                string start = c.B("inHoursScheduleHourStart"), stop = c.B("inHoursScheduleHourStop");
                if (days == null || !IsTime(start) || !IsTime(stop)) return Fail(400, "Days and times (\"09:00 AM\") are required.");
                v.configure["inHoursScheduleDays"] = string.Join(",", days);
                v.configure["inHoursScheduleHourStart"] = start.Trim();
                v.configure["inHoursScheduleHourStop"] = stop.Trim();
                Console.WriteLine($"business hours of {v.number}: {string.Join(",", days)} {start} - {stop}");
                return "Business hours updated";
            });
            Setting("recording", (c, v) =>
            {
                bool on = c.Truthy("status");
                if (on) v.configure["callRecordingTCSAccepted"] = true;
                return Set(v, "callRecordingStatus", on ? 1 : 0);
            });
            Setting("smstreatment", (c, v) =>
                c.I("treatmentId", -1) is 0 or 2 or 20 or 99 ? Set(v, "smsTreatmentId", c.I("treatmentId")) : Fail(400, "Unknown text treatment."));
            Setting("smstreatmentautoreply", (c, v) => Set(v, "smsAutoReplyText", c.B("autoReplyText") ?? ""));
            Setting("setforwardingnumber", (c, v) =>
            {
                var n = State.N10(c.B("forwardingNumber"));
                if (n.Length != 10) return Fail(400, "The forwarding number is not valid.");
                v.activePrivateNumber = n;
                if (!v.assocPrivateNumbers.Contains(n)) v.assocPrivateNumbers.Add(n);
                var f = v.forwarding.FirstOrDefault(x => x.number == n) ?? new Fwd { id = S.NextId().ToString(Inv), number = n };
                v.forwarding.Remove(f);
                v.forwarding.Insert(0, f);
                return Said($"calls to {v.number} forward to {n}");
            });
            Setting("forwarding-and-business-hours", (c, v) =>
            {
                int status = c.I("status", -1);
                if (!State.RouteTreatments.ContainsKey(status)) return Fail(400, "Unknown ring option.");
                v.configure["routeCallSubTreatment"] = status;
                Console.WriteLine($"ring option of {v.number}: {State.RouteTreatments[status]}");
                return new { forwardingTreatments = S.Treatments(v) };
            });
            Setting("edit-forward-number", (c, v) =>
            {
                var n = State.N10(c.B("privateNumber"));
                // The account's user instead of a number: calls go to that user's app or web phone.
                bool user = string.Equals(c.B("privateNumber"), S.UserName, StringComparison.OrdinalIgnoreCase);
                if (user) n = S.UserName;
                else if (n.Length != 10) return Fail(400, "The forwarding number is not valid.");
                var id = c.B("treatmentId");
                var f = v.forwarding.FirstOrDefault(x => x.id == id);
                if (f == null) v.forwarding.Add(f = new Fwd { id = S.NextId().ToString(Inv) });
                f.number = n;
                f.isWebPhone = user;
                f.alias = c.B("alias");
                f.secsToRing = c.I("seconds", f.secsToRing);
                Console.WriteLine($"forwarding number {f.id} of {v.number}: {n} ({f.alias}, {f.secsToRing} s)");
                return new { forwardingTreatments = S.Treatments(v) };
            });
            Setting("remove-forward-number", (c, v) =>
            {
                var f = v.forwarding.FirstOrDefault(x => x.id == c.B("treatmentId"));
                if (f == null) return Fail(404, "No such forwarding number.");
                if (v.forwarding.Count == 1) return Fail(400, "A number needs at least one forwarding number.");
                v.forwarding.Remove(f);
                Console.WriteLine($"forwarding number {f.id} of {v.number} removed");
                return new { forwardingTreatments = S.Treatments(v) };
            });
            Setting("voicemail/delete", (c, v) => DeleteGreeting(c, v, 0, 1, 2));
            Setting("announcement/delete", (c, v) => DeleteGreeting(c, v, 3));
            Setting("textgreeting/delete", (c, v) => DeleteGreeting(c, v, 4));
            Setting("notificationemail", (c, v) => Emails(c, v, "forwardingEmail"));
            Setting("faxemail", (c, v) => Emails(c, v, "faxEmailAddress"));
            Setting("uploadtext", (c, v) =>
            {
                var text = c.B("text");
                int type = c.I("fileType", -1);
                var g = GreetingOf(type);
                if (g.id == null) return Fail(400, "Unknown file type.");
                if (string.IsNullOrWhiteSpace(text)) return Fail(400, "The text is empty.");
                var f = S.AddFile("tts-{id}.wav", text, State.Speak(text), v.number, type);
                v.configure[g.id] = g.id == "screenCallsPromptId" ? f.id.ToString(Inv) : f.id;
                v.configure[g.file] = f.name;
                v.configure[g.text] = text;
                Console.WriteLine($"greeting {g.id} of {v.number}: \"{text}\" -> {f.name}");
                return new { f.id, fileName = S.FileUrl(c.BaseUrl, f.name), name = text };
            });
            On("POST", A + "configureMenuDetail", c =>
            {
                var v = S.FindNumber(c.Pn);
                return v == null ? Fail(404, "This number is not on the account.") : S.ConfigureView(v, c.BaseUrl);
            });

            // Calls placed through the server
            On("POST", A + "callthrough", c => Outbound(c, c.B("ani"), c.B("dn"), "callthrough"));
            On("POST", A + "callback/makecall", c => Outbound(c, c.B("callbacknumber"), c.B("ani"), "callback"));
            On("POST", A + "sipsw/setcallthrough", c => Outbound(c, c.B("registrationName"), c.B("phone"), "sip call-through " + c.B("callsid")));
            // The voice URL of the Twilio app that the access tokens name: Twilio asks it what to do with a VoIP call.
            On("POST", "/twilio/voice", c => Outbound(c, c.B("From"), c.B("To"), "voip " + c.B("CallSid")), auth: false);

            // File root: uploads (UploadMMS) and downloads (recordings, greetings, MMS; also under /mms/ as the chat builds them).
            On("POST", "/api/file/{accountNo:int}/upload", c =>
            {
                if (c.Files.Count == 0) return Fail(400, "No file in the upload.");
                var (name, bytes) = c.Files[0];
                var f = S.AddFile("mms-{id}" + Path.GetExtension(name ?? ""), Path.GetFileName(name ?? "file"), bytes, State.N10(c.Q("publicnumber")), int.TryParse(c.Q("filetype"), out var t) ? t : 0);
                Console.WriteLine($"upload {f.id}: {f.original} ({bytes.Length} bytes) -> {f.name}");
                // A file uploaded for one of the account's numbers with a greeting's file type becomes that greeting.
                var v = S.FindNumber(c.Q("publicnumber"));
                var g = GreetingOf(c.Q("filetype") == null ? -1 : f.fileType);
                if (v != null && g.id != null)
                {
                    v.configure[g.id] = g.id == "screenCallsPromptId" ? f.id.ToString(Inv) : f.id;
                    v.configure[g.file] = f.name;
                    v.configure[g.text] = f.original;
                    Console.WriteLine($"greeting {g.id} of {v.number}: {f.original} -> {f.name}");
                }
                return new { f.id, fileName = f.name, name = f.original };
            });
            App.MapMethods("/api/file/{**path}", new[] { "GET" }, (RequestDelegate)ServeFile);
            App.MapMethods("/mms/{**path}", new[] { "GET" }, (RequestDelegate)ServeFile);

            // NLog's web service target (AppLogging): HttpGet with the parameters in the query.
            Handler log = c =>
            {
                var o = new JsonObject { ["at"] = State.Iso(DateTime.UtcNow) };
                foreach (var k in new[] { "Level", "App", "InstallationId", "AccountNo", "UserName", "Message" }) o[k] = c.B(k);
                S.Logs.Add(o);
                if (S.Logs.Count > 5000) S.Logs.RemoveRange(0, S.Logs.Count - 5000);
                Console.WriteLine($"[app log] {c.B("Level")} {c.B("UserName")}: {c.B("Message")}");
                return true;
            };
            On("GET", "/LogReceiverService.svc/ReceiveLogEntry2", log, auth: false);
            On("POST", "/LogReceiverService.svc/ReceiveLogEntry2", log, auth: false);
        }

        static object Token(Ctx c)
        {
            var grant = c.B("grant_type");
            if (grant == "password")
            {
                if (!string.Equals(c.B("username"), S.UserName, StringComparison.OrdinalIgnoreCase) || c.B("password") != S.Password)
                {
                    Console.WriteLine($"sign-in refused for {c.B("username")}");
                    return Results.Json(new { error = "invalid_grant", error_description = "The user name or password is incorrect." }, State.Json, statusCode: 400);
                }
            }
            else if (grant == "refresh_token")
            {
                var rt = c.B("refresh_token");
                if (rt == null || !S.RefreshTokens.Remove(rt))
                    return Results.Json(new { error = "invalid_grant", error_description = "The refresh token is invalid or expired." }, State.Json, statusCode: 400);
            }
            else
            {
                return Results.Json(new { error = "unsupported_grant_type" }, State.Json, statusCode: 400);
            }
            string access = NewToken(), refresh = NewToken();
            var now = DateTime.UtcNow;
            var expires = now.AddSeconds(S.TokenLifetime);
            S.AccessTokens[access] = expires;
            S.RefreshTokens[refresh] = c.B("client_id");
            Console.WriteLine($"token issued ({grant}) for {S.UserName}");
            return new JsonObject
            {
                ["access_token"] = access, ["token_type"] = "bearer", ["expires_in"] = S.TokenLifetime, ["refresh_token"] = refresh,
                ["accountStatus"] = S.TokenInfo["accountStatus"]?.DeepClone(), ["accountIsActive"] = S.TokenInfo["accountIsActive"]?.DeepClone() ?? true,
                ["role"] = S.TokenInfo["role"]?.DeepClone(), ["userName"] = S.UserName, ["as:client_id"] = c.B("client_id") ?? "",
                [".issued"] = now.ToString("R", Inv), [".expires"] = expires.ToString("R", Inv),
            };
        }

        static bool TypeOk(Call x, string type) => (type ?? "all").ToLowerInvariant() switch
        {
            "out" or "outbound" => x.dir == "OUTBOUND",
            "miss" or "missed" => x.subType == "missed",
            "vm" or "voice" or "voicemail" => x.subType == "vm",
            "blk" or "blocked" => x.subType == "blk",
            _ => true,
        };

        static bool DirOk(Call x, string dir) => (dir ?? "all").ToLowerInvariant() switch
        {
            "inbound" => x.dir == "INBOUND",
            "outbound" => x.dir == "OUTBOUND",
            _ => true,
        };

        static object BlockedList() => S.BlockList.Select(S.BlockedView).ToList();

        /// <summary>Blocks a caller for a number (or the whole account); an existing entry of the same scope is updated.</summary>
        static IResult Block(Ctx c, string pn, string caller)
        {
            caller = State.N10(caller);
            if (caller.Length < 3) return Fail(400, "Enter a valid number to block.");
            if (S.FindNumber(pn) == null) return Fail(404, "This number is not on the account.");
            int treatment = c.I("treatment", 5);
            if (!State.BlockTreatments.ContainsKey(treatment)) return Fail(400, "Unknown treatment.");
            bool account = c.Truthy("accountBlock");
            var b = S.BlockList.FirstOrDefault(x => State.Same(x.number, caller) && (account ? x.accountBlock : State.Same(x.publicNumber, pn) && !x.accountBlock));
            if (b == null) S.BlockList.Add(b = new Blocked { id = S.NextId(), number = caller, publicNumber = State.N10(pn) });
            b.description = c.B("description");
            b.accountBlock = account;
            b.treatment = treatment;
            Console.WriteLine($"blocked {caller} for {(account ? "the account" : pn)} ({State.BlockTreatments[treatment]})");
            return null;
        }

        static object Register(Ctx c, string kind)
        {
            if (c.Body is not JsonObject body) return Fail(400, "The registration is missing.");
            var uid = c.B("uid") ?? "";
            if (!S.Registrations.TryGetValue(uid, out var r)) S.Registrations[uid] = r = new JsonObject();
            foreach (var kv in body) r[kv.Key] = kv.Value?.DeepClone();
            r["updated"] = State.Iso(DateTime.UtcNow);
            Console.WriteLine($"notification {kind}: {body.ToJsonString(State.Json)}");
            return "success";
        }

        static object Purchase(string n, string reservationId) => new
        {
            publicNumber = n, formattedNumber = State.Human(n), smsEnabled = true, faxEnabled = true, localStock = false, price = 0,
            alias = "", privateNumber = (string)null, tn = n, reservationId, status = 1, selected = true,
            monthlyPrice = ((double?)S.NumberPlan["pricePerPN"] ?? 0).ToString("$0.00", Inv),
        };

        static bool InStock(string n) => n != "" && S.Available.Values.Any(l => l.Contains(n));

        static object Workflow()
        {
            int max = (int?)S.NumberPlan["pnMaximum"] ?? 0, current = S.Numbers.Count;   // max: the numbers the plan still allows (what the app reads)
            return new
            {
                availablePrivateNumbers = S.PrivateNumbers.Select(v => new { value = v }).ToList(),
                code = max <= 0 ? "PN_MAXIMUM_REACHED" : "OK",
                textBody = max <= 0
                    ? $"Your plan allows no more Braveto numbers ({current} in use). Upgrade your plan to add more."
                    : $"You can add {max} more Braveto number(s) to your plan.",
                pnQtyIncluded = (int?)S.NumberPlan["pnQtyIncluded"] ?? 0, pnMaximum = max, pnQtyCurrent = current,
                pnMaxAddThisSession = Math.Max(0, max), pricePerPN = (double?)S.NumberPlan["pricePerPN"] ?? 0,
            };
        }

        static object Order(Ctx c)
        {
            if (c.Body is not JsonArray items || items.Count == 0) return Fail(400, "Nothing to order.");
            int max = (int?)S.NumberPlan["pnMaximum"] ?? 0;
            if (items.Count > max) return Fail(400, $"Your plan allows {Math.Max(0, max)} more Braveto number(s).");
            var orders = new List<(JsonObject o, string n)>();
            foreach (var o in items.OfType<JsonObject>())
            {
                var n = State.N10(Ctx.Str(o["publicNumber"]) ?? Ctx.Str(o["tn"]));
                var res = Ctx.Str(o["reservationId"]);
                bool mine = res != null && S.Reservations.TryGetValue(res, out var rn) && rn == n;
                if (!InStock(n) || (S.Reservations.ContainsValue(n) && !mine)) return Fail(409, $"{State.Human(n)} is no longer available.");
                orders.Add((o, n));
            }
            foreach (var (o, n) in orders)
            {
                var privateNumber = State.N10(Ctx.Str(o["privateNumber"]));
                if (privateNumber == "") privateNumber = S.PrivateNumbers.FirstOrDefault() ?? "";
                var v = new VirtualNumber
                {
                    number = n, NickName = Ctx.Str(o["alias"]) ?? "", smsCapable = Ctx.Str(o["smsEnabled"]) != "false", faxCapable = Ctx.Str(o["faxEnabled"]) == "true",
                    activePrivateNumber = privateNumber, assocPrivateNumbers = S.PrivateNumbers.ToList(),
                    configure = new JsonObject { ["routeCallSubTreatment"] = 1 },
                };
                v.forwarding.Add(new Fwd { id = S.NextId().ToString(Inv), number = privateNumber });
                S.Numbers.Add(v);
                foreach (var l in S.Available.Values) l.Remove(n);
                foreach (var k in S.Reservations.Where(kv => kv.Value == n).Select(kv => kv.Key).ToList()) S.Reservations.Remove(k);
                Console.WriteLine($"number ordered: {n} ({v.NickName}), forwarding to {privateNumber}");
            }
            S.NumberPlan["pnMaximum"] = max - orders.Count;
            return true;
        }

        static void Setting(string path, Func<Ctx, VirtualNumber, object> h) => On("POST", A + "virtualnumber/" + path, c =>
        {
            var v = S.FindNumber(c.Pn);
            return v == null ? Fail(404, "This number is not on the account.") : h(c, v);
        });

        static object Set(VirtualNumber v, string key, JsonNode value)
        {
            v.configure[key] = value;
            return Said($"{key} of {v.number}: {value?.ToJsonString()}");
        }

        static object Said(string line)
        {
            Console.WriteLine(line);
            return true;
        }

        static bool IsTime(string s) => s != null && DateTime.TryParseExact(s.Trim(), new[] { "hh:mm tt", "h:mm tt", "hh : mm tt" }, Inv, DateTimeStyles.None, out _);

        static object Emails(Ctx c, VirtualNumber v, string key)
        {
            var emails = (c.B("emails") ?? "").Trim();
            var bad = emails.Split(new[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries).FirstOrDefault(e => !e.Contains('@'));
            return bad != null ? Fail(400, $"\"{bad}\" is not an e-mail address.") : Set(v, key, emails);
        }

        /// <summary>The greetings of a number in ConfigureDetails: id, file and text fields.</summary>
        static readonly (string id, string file, string text)[] Greetings =
        {
            ("inHoursVMGreetingId", "inHoursVMGreetingFilename", "inHoursVMGreetingUser"),
            ("outHoursVMGreetingId", "outHoursVMGreetingFilename", "outHoursVMGreetingUser"),
            ("screenCallsPromptId", "screenCallsPromptFile", "screenCallsPromptText"),
            ("announcementId", "announcementFilename", "announcementUser"),
            ("inboundWhisperId", "inboundWhisperFilename", "inboundWhisperText"),
        };

        /// <summary>The greeting a file type (AppStates.FileType; 2 also the whisper) stands for, else default.</summary>
        static (string id, string file, string text) GreetingOf(int type) =>
            type switch { 1 => Greetings[0], 7 => Greetings[2], 8 => Greetings[3], 0 or 2 => Greetings[4], _ => default };

        static object DeleteGreeting(Ctx c, VirtualNumber v, params int[] which)
        {
            var id = c.I("id").ToString(Inv);
            foreach (var g in which.Select(i => Greetings[i]))
            {
                if (id == "0" || Ctx.Str(S.Config(v, g.id))?.Trim('"') != id) continue;
                v.configure[g.id] = g.id == "screenCallsPromptId" ? null : 0;
                v.configure[g.file] = null;
                v.configure[g.text] = null;
                return Said($"greeting {g.id} {id} of {v.number} deleted");
            }
            return Fail(404, "No such greeting.");
        }

        /// <summary>
        /// Twilio reads TwiML (XML) instructions from the response of a voice URL. When this method
        /// answers /twilio/voice, it records an outbound completed call and sends back the JSON
        /// true that Event returns, with no TwiML.
        /// </summary>
        static object Outbound(Ctx c, string from, string to, string kind)
        {
            var v = S.FindNumber(c.Pn);
            if (v == null) return Fail(404, "This number is not on the account.");
            if (State.N10(to).Length < 3) return Fail(400, "The number to call is not valid.");
            var call = S.AddCall(v.number, from, to, "OUTBOUND", "completed");
            return Event(kind, c, $"{v.number} calls {call.destNumber} (call {call.masterId})");
        }

        static async Task ServeFile(HttpContext http)
        {
            StoredFile f;
            lock (S.Gate) S.Files.TryGetValue(Path.GetFileName(Convert.ToString(http.Request.RouteValues["path"], Inv) ?? ""), out f);
            await (f == null ? Fail(404, "No such file.") : Results.Bytes(f.bytes, f.contentType, enableRangeProcessing: true)).ExecuteAsync(http);
        }

        // ---- the outside world ----

        static void MapControl()
        {
            On("GET", "/control/state", c => S.Snapshot(c.BaseUrl), auth: false);
            On("POST", "/control/jwt", c => JwtLifetime = c.I("lifetime", 3600), auth: false);

            // A text arrives to one of the account's numbers: {from, to, text[, mmsLinks]}.
            On("POST", "/control/inbound-text", c =>
            {
                var v = S.FindNumber(c.B("to"));
                if (v == null) return Fail(404, "'to' is not one of the account's numbers.");
                var from = State.N10(c.B("from"));
                if (from.Length < 3) return Fail(400, "'from' is required.");
                if (!v.smsCapable) return Fail(400, $"{v.number} does not take texts.");
                int treatment = (int?)S.Config(v, "smsTreatmentId") ?? 0;
                if (treatment == 99)
                {
                    Console.WriteLine($"text from {from} to {v.number} dropped: texts are blocked");
                    return new { delivered = false, reason = "The number blocks all texts (smsTreatmentId 99)." };
                }
                var t = S.ThreadFor(v.number, from, true);
                var m = S.AddMessage(t, "Inbound", c.B("text") ?? "", c.B("mmsLinks"));
                Console.WriteLine($"text from {from} to {v.number}: {m.messageText}");
                object reply = null;
                var auto = Ctx.Str(S.Config(v, "smsAutoReplyText"));
                if (treatment == 20 && !string.IsNullOrWhiteSpace(auto))
                {
                    reply = S.MessageView(t, S.AddMessage(t, "Outbound", auto, null, "AUTOREPLY"));
                    Console.WriteLine($"auto reply from {v.number} to {from}: {auto}");
                }
                return new { delivered = true, thread = S.ThreadView(t), message = S.MessageView(t, m), autoReply = reply };
            }, auth: false);

            // A call arrives to one of the account's numbers: {from, to[, outcome: missed|answered|voicemail][, voicemail: text][, seconds][, callerIdName]}.
            On("POST", "/control/inbound-call", c =>
            {
                var v = S.FindNumber(c.B("to"));
                if (v == null) return Fail(404, "'to' is not one of the account's numbers.");
                var from = State.N10(c.B("from"));
                if (from.Length < 3) return Fail(400, "'from' is required.");
                var outcome = (c.B("outcome") ?? (c.B("voicemail") != null ? "voicemail" : "missed")).ToLowerInvariant();
                if (outcome is not ("missed" or "answered" or "voicemail")) return Fail(400, "outcome is missed, answered or voicemail.");
                if (c.B("callerIdName") != null && S.CallerId(from) == null) S.CallerIds[from] = c.B("callerIdName");
                var blocked = S.BlockedFor(v.number, from);
                var sub = blocked != null || S.Route(v) == 4 ? "blk" : outcome == "voicemail" ? "vm" : outcome;
                var call = S.AddCall(v.number, from, v.number, "INBOUND", sub, sub == "answered" ? c.I("seconds", 60) : sub == "vm" ? c.I("seconds", 15) : 0);
                if (blocked != null) call.subStatus = State.BlockTreatments[blocked.treatment];
                if (sub == "vm")
                {
                    var text = c.B("voicemail") ?? "";
                    call.recording = S.AddFile("vm-{id}.wav", "voicemail", State.Speak(text), v.number, 0).name;
                    if ((bool?)S.Config(v, "transcribeVoicemail") == true) call.transcription = text;
                }
                else if (sub == "answered" && (int?)S.Config(v, "callRecordingStatus") == 1)
                {
                    call.recording = S.AddFile("rec-{id}.wav", "recording", State.Speak("recorded call with " + from), v.number, 0).name;
                }
                Console.WriteLine($"call from {from} to {v.number}: {sub}{(blocked != null ? " (" + call.subStatus + ")" : "")}");
                return S.CallView(call, c.BaseUrl);
            }, auth: false);
        }
    }
}
