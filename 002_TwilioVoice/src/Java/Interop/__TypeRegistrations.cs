/*
 * Maps Java class names in the com/twilio/voice package to managed binding types for the Java
 * interop runtime. RegisterPackages gives TypeManager the package prefix together with one
 * converter. When a Java name under that prefix needs a managed type, the converter fills the
 * shared mapping table once. Lookup then resolves the matching entry through TypeManager and
 * Type.GetType.
 */
using System;
using Android.Runtime;

namespace Java.Interop {

	/// <summary>
	/// This class is responsible for registering all the custom types used by the
	/// Xamarin.Android library project. It's compiled alongside your code, allowing
	/// it to be discovered when constructing the application's custom managed
	/// runtime.
	///
	/// This class attempts to lazily load its dependencies, as most applications
	/// will only require knowledge of a subset of the type mappings defined
	/// within this application.
	/// </summary>
	[global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute ("CodeStyle",
	    "IDE1006:Naming Styles",
	    Justification = "These are just used as labels, so can use a leading underscore")]
	internal class __TypeRegistrations {

		/// <summary>
		/// Cached table of "javaName:managedName" entries. It stays null until the first lookup
		/// fills it, so nothing is allocated for apps that never query this package.
		/// </summary>
		static string[] package_com_twilio_voice_mappings;

		/// <summary>
		/// The package array and the converter array are paired by position, so any added package
		/// needs its converter at the same index.
		/// </summary>
		public static void RegisterPackages()
		{
			// Registration only records the prefix and callback; the mapping table itself is not
			// built here.
			global::Java.Interop.TypeManager.RegisterPackages (
					new string[] {
						"com/twilio/voice",
					},
					new System.Converter<string, Type> [] {
						lookup_com_twilio_voice_package,
					});
		}

		/// <summary>
		/// Returns null when TypeManager finds no entry for javaType, and also when the matched
		/// name does not resolve to a loaded type.
		/// </summary>
		static Type? Lookup (string[] mappings, string javaType)
		{
			// mappings is the cached table from the package converter; res is the matched name
			// string, or null when nothing matches.
			string res = global::Java.Interop.TypeManager.LookupTypeMapping (mappings, javaType);
			// A missing mapping stops here, so Type.GetType is never called with a null name.
			if (res == null) {
				return null;
			}
			// Turns the matched name string into a runtime Type; an unresolvable name gives null
			// rather than an exception.
			return Type.GetType (res);
		}

		/// <summary>
		/// Converter handed to RegisterPackages; klass is a slash-separated Java name such as
		/// com/twilio/voice/Call.
		/// </summary>
		static Type? lookup_com_twilio_voice_package (string klass)
		{
			// Builds the table on the first call only; every later call reuses the same array.
			if (package_com_twilio_voice_mappings == null) {
				// Nested Java classes use $ on the left and / on the right, e.g.
				// com/twilio/voice/Call$State pairs with TwilioVoice.Call/State.
				package_com_twilio_voice_mappings = new string[] {
					"com/twilio/voice/AcceptOptions:TwilioVoice.AcceptOptions",
					"com/twilio/voice/AcceptOptions$Builder:TwilioVoice.AcceptOptions/Builder",
					"com/twilio/voice/AudioCodec:TwilioVoice.AudioCodec",
					"com/twilio/voice/AudioDeviceContext:TwilioVoice.AudioDeviceContext",
					"com/twilio/voice/AudioFormat:TwilioVoice.AudioFormat",
					"com/twilio/voice/BaseTrackStats:TwilioVoice.BaseTrackStats",
					"com/twilio/voice/BuildConfig:TwilioVoice.BuildConfig",
					"com/twilio/voice/Call:TwilioVoice.Call",
					"com/twilio/voice/Call$CallQualityWarning:TwilioVoice.Call/CallQualityWarning",
					"com/twilio/voice/Call$Issue:TwilioVoice.Call/Issue",
					"com/twilio/voice/Call$Score:TwilioVoice.Call/Score",
					"com/twilio/voice/Call$State:TwilioVoice.Call/State",
					"com/twilio/voice/CallerInfo:TwilioVoice.CallerInfo",
					"com/twilio/voice/CallException:TwilioVoice.CallException",
					"com/twilio/voice/CallInvite:TwilioVoice.CallInvite",
					"com/twilio/voice/CallOptions:TwilioVoice.CallOptions",
					"com/twilio/voice/CallOptions$Builder:TwilioVoice.CallOptions/Builder",
					"com/twilio/voice/CancelledCallInvite:TwilioVoice.CancelledCallInvite",
					"com/twilio/voice/ConnectOptions:TwilioVoice.ConnectOptions",
					"com/twilio/voice/ConnectOptions$Builder:TwilioVoice.ConnectOptions/Builder",
					"com/twilio/voice/DefaultAudioDevice:TwilioVoice.DefaultAudioDevice",
					"com/twilio/voice/IceCandidatePairState:TwilioVoice.IceCandidatePairState",
					"com/twilio/voice/IceCandidatePairStats:TwilioVoice.IceCandidatePairStats",
					"com/twilio/voice/IceCandidateStats:TwilioVoice.IceCandidateStats",
					"com/twilio/voice/IceOptions:TwilioVoice.IceOptions",
					"com/twilio/voice/IceOptions$Builder:TwilioVoice.IceOptions/Builder",
					"com/twilio/voice/IceServer:TwilioVoice.IceServer",
					"com/twilio/voice/IceTransportPolicy:TwilioVoice.IceTransportPolicy",
					"com/twilio/voice/InternalCall:TwilioVoice.InternalCall",
					"com/twilio/voice/LocalAudioTrackStats:TwilioVoice.LocalAudioTrackStats",
					"com/twilio/voice/LocalTrackStats:TwilioVoice.LocalTrackStats",
					"com/twilio/voice/Logger:TwilioVoice.Logger",
					"com/twilio/voice/LogLevel:TwilioVoice.LogLevel",
					"com/twilio/voice/LogModule:TwilioVoice.LogModule",
					"com/twilio/voice/OpusCodec:TwilioVoice.OpusCodec",
					"com/twilio/voice/PcmuCodec:TwilioVoice.PcmuCodec",
					"com/twilio/voice/RegistrationException:TwilioVoice.RegistrationException",
					"com/twilio/voice/RemoteAudioTrackStats:TwilioVoice.RemoteAudioTrackStats",
					"com/twilio/voice/RemoteTrackStats:TwilioVoice.RemoteTrackStats",
					"com/twilio/voice/StatsReport:TwilioVoice.StatsReport",
					"com/twilio/voice/Voice:TwilioVoice.Voice",
					"com/twilio/voice/Voice$RegistrationChannel:TwilioVoice.Voice/RegistrationChannel",
					"com/twilio/voice/VoiceException:TwilioVoice.VoiceException"
				};
			}
			// Delegates the actual search and type resolution to Lookup.
			return Lookup (package_com_twilio_voice_mappings, klass);
		}
	}
}
