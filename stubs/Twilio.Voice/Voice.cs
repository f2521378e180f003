// Stand-in for the Twilio Voice SDK for Android (the Java classes behind 002_TwilioVoice's binding) and for the Twilio
// cloud it talks to. Only the members that 004 calls through the binding are here, registered with Java.Interop.JavaStandIns
// under the binding's "name.(signature)" keys: DefaultAudioDevice, Voice (audio device, register, unregister, connect,
// RegistrationChannel.FCM), ConnectOptions.Builder, Call and VoiceException (CallException, RegistrationException).
// The access token (the JWT that the provider's server hands out at siptwilio/getjwt) is checked for its shape and its
// expiry; a call asks the provider's voice webhook (POST <server>/twilio/voice, the TwiML app's voice URL) what to do with
// it, with the call's parameters, and rings and is answered when the server takes it. The listener's callbacks arrive on
// the main thread, as the SDK delivers them.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;
using Android.OS;
using DeviceHub;
using Java.Interop;

namespace Twilio.Voice
{
    public static class Sdk
    {
        const string Pkg = "com/twilio/voice/";
        static readonly Handler Main = new Handler(Looper.MainLooper);
        static readonly HttpClient Http = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
        static Uri voiceUrl;
        static object audioDevice;

        /// <summary>How long the far end rings before it answers.</summary>
        public static int AnswerAfterMs = 1500;

        /// <summary>Loads the SDK's classes; voiceUrl is the provider's webhook for calls (null: calls are refused).</summary>
        public static void Load(Uri providerVoiceUrl)
        {
            voiceUrl = providerVoiceUrl;
            JavaStandIns.RegisterSuperclass(Pkg + "CallException", Pkg + "VoiceException");
            JavaStandIns.RegisterSuperclass(Pkg + "RegistrationException", Pkg + "VoiceException");
            JavaStandIns.Register(Pkg + "VoiceException", "getExplanation.()Ljava/lang/String;", c => ((VoiceError)c.This).Explanation);
            JavaStandIns.Register(Pkg + "VoiceException", "getErrorCode.()I", c => ((VoiceError)c.This).Code);

            JavaStandIns.Register(Pkg + "DefaultAudioDevice", "<init>.()V", c => new AudioDevice());
            JavaStandIns.Register(Pkg + "DefaultAudioDevice", "setUseHardwareAcousticEchoCanceler.(Z)V", c => { ((AudioDevice)c.This).Aec = c.GetBoolean(0); return null; });
            JavaStandIns.Register(Pkg + "DefaultAudioDevice", "setUseHardwareNoiseSuppressor.(Z)V", c => { ((AudioDevice)c.This).Ns = c.GetBoolean(0); return null; });

            JavaStandIns.Register(Pkg + "Voice$RegistrationChannel", "FCM.Lcom/twilio/voice/Voice$RegistrationChannel;", c => Channel.Fcm);
            JavaStandIns.Register(Pkg + "Voice", "setAudioDevice.(Lcom/twilio/voice/AudioDevice;)V", c => { audioDevice = c[0]; return null; });
            JavaStandIns.Register(Pkg + "Voice", "register.(Ljava/lang/String;Lcom/twilio/voice/Voice$RegistrationChannel;Ljava/lang/String;Lcom/twilio/voice/RegistrationListener;)V",
                c => Register(c.GetString(0), c.GetString(2), c.Get<TwilioVoice.IRegistrationListener>(3)));
            JavaStandIns.Register(Pkg + "Voice", "unregister.(Ljava/lang/String;Lcom/twilio/voice/Voice$RegistrationChannel;Ljava/lang/String;Lcom/twilio/voice/UnregistrationListener;)V",
                c => Unregister(c.GetString(0), c.GetString(2), c.Get<TwilioVoice.IUnregistrationListener>(3)));
            JavaStandIns.Register(Pkg + "Voice", "connect.(Landroid/content/Context;Lcom/twilio/voice/ConnectOptions;Lcom/twilio/voice/Call$Listener;)Lcom/twilio/voice/Call;",
                c => Connect(c[1] as Options, c.Get<TwilioVoice.Call.IListener>(2)));

            JavaStandIns.Register(Pkg + "ConnectOptions$Builder", "<init>.(Ljava/lang/String;)V", c => new Builder { Token = c.GetString(0) });
            JavaStandIns.Register(Pkg + "ConnectOptions$Builder", "params.(Ljava/util/Map;)Lcom/twilio/voice/ConnectOptions$Builder;", c =>
            {
                var b = (Builder)c.This;
                if (c[0] is IDictionary<string, string> p) foreach (var kv in p) b.Params[kv.Key] = kv.Value;
                return b;
            });
            JavaStandIns.Register(Pkg + "ConnectOptions$Builder", "build.()Lcom/twilio/voice/ConnectOptions;", c =>
            {
                var b = (Builder)c.This;
                return new Options { Token = b.Token, Params = new Dictionary<string, string>(b.Params) };
            });

            JavaStandIns.Register(Pkg + "Call", "getSid.()Ljava/lang/String;", c => ((VoiceCall)c.This).Sid);
            JavaStandIns.Register(Pkg + "Call", "getFrom.()Ljava/lang/String;", c => ((VoiceCall)c.This).From);
            JavaStandIns.Register(Pkg + "Call", "getTo.()Ljava/lang/String;", c => ((VoiceCall)c.This).To);
            JavaStandIns.Register(Pkg + "Call", "isMuted.()Z", c => ((VoiceCall)c.This).Muted);
            JavaStandIns.Register(Pkg + "Call", "isOnHold.()Z", c => ((VoiceCall)c.This).OnHold);
            JavaStandIns.Register(Pkg + "Call", "mute.(Z)V", c => { var call = (VoiceCall)c.This; call.Muted = c.GetBoolean(0); Phone.Notice("voip", $"call {call.Sid} " + (call.Muted ? "muted" : "unmuted")); return null; });
            JavaStandIns.Register(Pkg + "Call", "hold.(Z)V", c => { var call = (VoiceCall)c.This; call.OnHold = c.GetBoolean(0); Phone.Notice("voip", $"call {call.Sid} " + (call.OnHold ? "on hold" : "resumed")); return null; });
            JavaStandIns.Register(Pkg + "Call", "sendDigits.(Ljava/lang/String;)V", c =>
            {
                var call = (VoiceCall)c.This;
                if (call.State == "CONNECTED") Phone.Notice("voip", $"call {call.Sid} sends digits {c.GetString(0)}");
                return null;
            });
            JavaStandIns.Register(Pkg + "Call", "disconnect.()V", c => { ((VoiceCall)c.This).Disconnect(); return null; });
        }

        // ---- the access token (a Twilio access token: a JWT with a voice grant)

        sealed class Grant
        {
            public string Identity, AccountSid, ApplicationSid;
        }

        static string Text(JsonElement o, params string[] path)
        {
            foreach (var p in path)
                if (o.ValueKind != JsonValueKind.Object || !o.TryGetProperty(p, out o)) return null;
            return o.ValueKind == JsonValueKind.String ? o.GetString() : null;
        }

        static JsonElement Part(string b64)
        {
            var s = b64.Replace('-', '+').Replace('_', '/');
            s = s.PadRight(s.Length + (4 - s.Length % 4) % 4, '=');
            return JsonDocument.Parse(Convert.FromBase64String(s)).RootElement;
        }

        /// <summary>The token's voice grant; a VoiceError (20101 invalid, 20104 expired) when Twilio would refuse it.</summary>
        static Grant Check(string token, out VoiceError error, bool call)
        {
            error = null;
            try
            {
                var parts = (token ?? "").Split('.');
                // Only the signature part's presence is checked here: it must be non-empty but is
                // never verified, unlike Twilio, which checks the HS256 signature against the
                // signing key's secret and refuses a token whose signature does not match.
                if (parts.Length != 3 || parts[2].Length == 0) throw new FormatException();
                var head = Part(parts[0]);
                var body = Part(parts[1]);
                if (Text(head, "typ") != "JWT" || Text(head, "cty") != "twilio-fpa;v=1" || Text(head, "alg") != "HS256")
                    throw new FormatException();
                if (!body.TryGetProperty("exp", out var exp) || exp.ValueKind != JsonValueKind.Number
                    || exp.GetInt64() <= DateTimeOffset.UtcNow.ToUnixTimeSeconds())
                {
                    error = new VoiceError(call, 20104, "Access token expired or expiration date invalid");
                    return null;
                }
                var grant = new Grant
                {
                    Identity = Text(body, "grants", "identity"),
                    AccountSid = Text(body, "sub"),
                    ApplicationSid = Text(body, "grants", "voice", "outgoing", "application_sid"),
                };
                if (string.IsNullOrEmpty(grant.Identity) || !body.GetProperty("grants").TryGetProperty("voice", out _))
                    throw new FormatException();
                return grant;
            }
            catch (Exception e) when (e is FormatException || e is JsonException || e is InvalidOperationException || e is KeyNotFoundException || e is ArgumentException)
            {
                error = new VoiceError(call, 20101, "Invalid Access Token");
                return null;
            }
        }

        // ---- registration for incoming calls

        static object Register(string token, string fcmToken, TwilioVoice.IRegistrationListener listener)
        {
            var grant = Check(token, out var error, false);
            if (grant != null && string.IsNullOrEmpty(fcmToken)) error = new VoiceError(false, 20001, "Invalid registration token");
            Main.PostDelayed(() =>
            {
                if (error != null)
                {
                    Phone.Notice("voip", "registration refused: " + error.Explanation);
                    listener?.OnError(Peer<TwilioVoice.RegistrationException>(error), token, fcmToken);
                    return;
                }
                Phone.Notice("voip", $"registered {grant.Identity} for incoming calls");
                listener?.OnRegistered(token, fcmToken);
            }, 200);
            return null;
        }

        static object Unregister(string token, string fcmToken, TwilioVoice.IUnregistrationListener listener)
        {
            var grant = Check(token, out var error, false);
            Main.PostDelayed(() =>
            {
                if (error != null)
                {
                    Phone.Notice("voip", "unregistration refused: " + error.Explanation);
                    listener?.OnError(Peer<TwilioVoice.RegistrationException>(error), token, fcmToken);
                    return;
                }
                Phone.Notice("voip", $"unregistered {grant.Identity}");
                listener?.OnUnregistered(token, fcmToken);
            }, 200);
            return null;
        }

        // ---- outgoing calls

        static object Connect(Options options, TwilioVoice.Call.IListener listener)
        {
            var p = options?.Params ?? new Dictionary<string, string>();
            var call = new VoiceCall
            {
                Sid = "CA" + Guid.NewGuid().ToString("N"),
                From = p.TryGetValue("From", out var f) ? f : null,
                To = p.TryGetValue("To", out var t) ? t : null,
                Listener = listener,
            };
            var grant = Check(options?.Token, out var error, true);
            Task.Run(async () =>
            {
                if (error == null) error = await AskProvider(call, grant, p);
                if (error != null)
                {
                    Main.Post(() => call.Fail(error));
                    return;
                }
                Main.Post(() => call.Ringing());
                await Task.Delay(AnswerAfterMs);
                Main.Post(() => call.Answered());
            });
            return call;
        }

        /// <summary>The voice webhook: the provider's server decides what happens to the call (null: it is put through).</summary>
        static async Task<VoiceError> AskProvider(VoiceCall call, Grant grant, Dictionary<string, string> p)
        {
            if (!Phone.Online) return new VoiceError(true, 31005, "Connection error: no network");
            if (voiceUrl == null) return new VoiceError(true, 31000, "No voice URL for application " + grant.ApplicationSid);
            var form = new Dictionary<string, string>(p)
            {
                ["CallSid"] = call.Sid,
                ["AccountSid"] = grant.AccountSid,
                ["ApplicationSid"] = grant.ApplicationSid,
                ["Caller"] = "client:" + grant.Identity,
                ["Direction"] = "inbound",
            };
            try
            {
                using var response = await Http.PostAsync(voiceUrl, new FormUrlEncodedContent(form));
                if (response.IsSuccessStatusCode) return null;
                var text = await response.Content.ReadAsStringAsync();
                string message = null;
                try { message = Text(JsonDocument.Parse(text).RootElement, "message"); } catch (JsonException) { }
                return new VoiceError(true, 31000, message ?? ("The application's voice URL answered " + (int)response.StatusCode));
            }
            catch (HttpRequestException e)
            {
                return new VoiceError(true, 31000, "The application's voice URL could not be reached: " + e.Message);
            }
        }

        static T Peer<T>(object javaObject) where T : class, Android.Runtime.IJavaObject => JavaStandIns.Peer<T>(javaObject);

        // ---- the Java-side objects

        sealed class AudioDevice : IJavaStandIn
        {
            public bool Aec = true, Ns = true;
            public string JavaClassName => Pkg + "DefaultAudioDevice";
            public bool IsInstanceOf(string jniClass) => jniClass == Pkg + "AudioDevice";
        }

        sealed class Channel : IJavaStandIn
        {
            public static readonly Channel Fcm = new Channel();
            public string JavaClassName => Pkg + "Voice$RegistrationChannel";
            public bool IsInstanceOf(string jniClass) => jniClass == "java/lang/Enum";
            public override string ToString() => "FCM";
        }

        sealed class Builder : IJavaStandIn
        {
            public string Token;
            public readonly Dictionary<string, string> Params = new Dictionary<string, string>();
            public string JavaClassName => Pkg + "ConnectOptions$Builder";
            public bool IsInstanceOf(string jniClass) => false;
        }

        sealed class Options : IJavaStandIn
        {
            public string Token;
            public Dictionary<string, string> Params;
            public string JavaClassName => Pkg + "ConnectOptions";
            public bool IsInstanceOf(string jniClass) => false;
        }

        /// <summary>A VoiceException: a CallException (for calls) or a RegistrationException.</summary>
        sealed class VoiceError : Exception, IJavaStandIn
        {
            public VoiceError(bool call, int code, string message) : base(message)
            {
                JavaClassName = Pkg + (call ? "CallException" : "RegistrationException");
                Code = code;
            }

            public int Code { get; }
            public string Explanation => Code + " : " + Message;
            public string JavaClassName { get; }
            public bool IsInstanceOf(string jniClass) => jniClass == Pkg + "VoiceException";
        }

        sealed class VoiceCall : IJavaStandIn
        {
            public string Sid, From, To, State = "CONNECTING";
            public bool Muted, OnHold;
            public TwilioVoice.Call.IListener Listener;
            public string JavaClassName => Pkg + "Call";
            public bool IsInstanceOf(string jniClass) => false;

            TwilioVoice.Call Self => Peer<TwilioVoice.Call>(this);

            public void Ringing()
            {
                if (State != "CONNECTING") return;
                State = "RINGING";
                Phone.Notice("voip", $"call {Sid} to {To} rings");
                Listener?.OnRinging(Self);
            }

            public void Answered()
            {
                if (State != "RINGING") return;
                State = "CONNECTED";
                Phone.Notice("voip", $"call {Sid} to {To} answered");
                Listener?.OnConnected(Self);
            }

            public void Fail(VoiceError error)
            {
                if (State == "DISCONNECTED") return;
                State = "DISCONNECTED";
                Phone.Notice("voip", $"call to {To} failed: {error.Explanation}");
                Listener?.OnConnectFailure(Self, Peer<TwilioVoice.CallException>(error));
            }

            public void Disconnect()
            {
                if (State == "DISCONNECTED") return;
                State = "DISCONNECTED";
                Main.Post(() =>
                {
                    Phone.Notice("voip", $"call {Sid} to {To} ended");
                    Listener?.OnDisconnected(Self, null);
                });
            }
        }
    }
}
