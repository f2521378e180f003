/*
 * Declares the managed face of a Java callback interface, so that .NET code can implement it and
 * receive events that Java code raises through it. The interface-level Register attribute binds it
 * to the Java type com/portsip/OnPortSIPEvent and names an invoker type that wraps Java objects
 * implementing that interface. Each method carries its own Register attribute giving the exact
 * Java method name, its JNI signature and a connector string; the runtime uses these three to
 * route a Java call to the managed implementation. Because the interface extends IJavaObject, an
 * implementation has to be a Java-peered object, which in practice means deriving from
 * Java.Lang.Object.
 */
using System;
using Android.Runtime;

namespace Com.Valterel {
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.portsip']/interface[@name='OnPortSIPEvent']"
	[global::Android.Runtime.Register ("com/portsip/OnPortSIPEvent", "", "Com.Portsip.IOnPortSIPEventInvoker")]
	
	
	public interface IOnPortSIPEvent : IJavaObject {
		
		/// <summary>
		/// The first string must match the Java method name exactly. The JNI signature
		/// (JLjava/lang/String;I)V decodes as long, String and int, returning void, and it lines up
		/// with the managed long, string? and int parameters in the same order. The text after the
		/// colon names the handler getter on the invoker type and the assembly, PortSip.Android,
		/// where that getter lives.
		/// </summary>
		[global::Android.Runtime.Register ("onACTVTransferFailure", "(JLjava/lang/String;I)V", "GetOnACTVTransferFailure_JLjava_lang_String_IHandler:Com.Portsip.IOnPortSIPEventInvoker, PortSip.Android")]
		void OnACTVTransferFailure (long p0, string? p1, int p2);
		
		/// <summary>
		/// (J)V is a single long and no return value. The handler name is built from the Java
		/// method name, the signature letters (here J) and the suffix Handler.
		/// </summary>
		[global::Android.Runtime.Register ("onACTVTransferSuccess", "(J)V", "GetOnACTVTransferSuccess_JHandler:Com.Portsip.IOnPortSIPEventInvoker, PortSip.Android")]
		void OnACTVTransferSuccess (long p0);
		
		/// <summary>
		/// [B in the signature is a Java byte array and surfaces as byte[]?. In the handler name it
		/// is spelled arrayB, so (JI[BII)V yields GetOnAudioRawCallback_JIarrayBIIHandler. Java may
		/// pass a null array, so the parameter is nullable.
		/// </summary>
		[global::Android.Runtime.Register ("onAudioRawCallback", "(JI[BII)V", "GetOnAudioRawCallback_JIarrayBIIHandler:Com.Portsip.IOnPortSIPEventInvoker, PortSip.Android")]
		void OnAudioRawCallback (long p0, int p1, byte[]? p2, int p3, int p4);
		
		/// <summary>
		/// The signature holds four Ljava/lang/String; entries and no leading long, and each maps
		/// to string? because a Java String reference may be null. In the handler name the slashes
		/// and semicolon of each entry become underscores.
		/// </summary>
		[global::Android.Runtime.Register ("onDialogStateUpdated", "(Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;)V", "GetOnDialogStateUpdated_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Handler:Com.Portsip.IOnPortSIPEventInvoker, PortSip.Android")]
		void OnDialogStateUpdated (string? p0, string? p1, string? p2, string? p3);
		
		/// <summary>
		/// Z is a Java boolean and maps to bool. The ten managed parameters follow the signature
		/// order: one long, six strings, two booleans, then one string. The managed parameters must
		/// keep that order to stay in step with the signature.
		/// </summary>
		[global::Android.Runtime.Register ("onInviteAnswered", "(JLjava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;ZZLjava/lang/String;)V", "GetOnInviteAnswered_JLjava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_ZZLjava_lang_String_Handler:Com.Portsip.IOnPortSIPEventInvoker, PortSip.Android")]
		void OnInviteAnswered (long p0, string? p1, string? p2, string? p3, string? p4, string? p5, string? p6, bool p7, bool p8, string? p9);
		
		/// <summary>
		/// A single String argument, surfaced as string?.
		/// </summary>
		[global::Android.Runtime.Register ("onInviteBeginingForward", "(Ljava/lang/String;)V", "GetOnInviteBeginingForward_Ljava_lang_String_Handler:Com.Portsip.IOnPortSIPEventInvoker, PortSip.Android")]
		void OnInviteBeginingForward (string? p0);
		
		/// <summary>
		/// Same (J)V shape as the other one-long callbacks; only the Java name and the handler
		/// getter differ.
		/// </summary>
		[global::Android.Runtime.Register ("onInviteClosed", "(J)V", "GetOnInviteClosed_JHandler:Com.Portsip.IOnPortSIPEventInvoker, PortSip.Android")]
		void OnInviteClosed (long p0);
		
		/// <summary>
		/// (J)V again; the connector string is what makes this member distinct from onInviteClosed.
		/// </summary>
		[global::Android.Runtime.Register ("onInviteConnected", "(J)V", "GetOnInviteConnected_JHandler:Com.Portsip.IOnPortSIPEventInvoker, PortSip.Android")]
		void OnInviteConnected (long p0);
		
		/// <summary>
		/// (JLjava/lang/String;ILjava/lang/String;)V decodes as long, string, int, string.
		/// </summary>
		[global::Android.Runtime.Register ("onInviteFailure", "(JLjava/lang/String;ILjava/lang/String;)V", "GetOnInviteFailure_JLjava_lang_String_ILjava_lang_String_Handler:Com.Portsip.IOnPortSIPEventInvoker, PortSip.Android")]
		void OnInviteFailure (long p0, string? p1, int p2, string? p3);
		
		/// <summary>
		/// The signature is identical to onInviteAnswered, so an implementation receives the same
		/// argument shapes for both callbacks; only the Java name and the handler getter tell them
		/// apart.
		/// </summary>
		[global::Android.Runtime.Register ("onInviteIncoming", "(JLjava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;ZZLjava/lang/String;)V", "GetOnInviteIncoming_JLjava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_ZZLjava_lang_String_Handler:Com.Portsip.IOnPortSIPEventInvoker, PortSip.Android")]
		void OnInviteIncoming (long p0, string? p1, string? p2, string? p3, string? p4, string? p5, string? p6, bool p7, bool p8, string? p9);
		
		/// <summary>
		/// Shares the long, string, int, string shape of onInviteFailure.
		/// </summary>
		[global::Android.Runtime.Register ("onInviteRinging", "(JLjava/lang/String;ILjava/lang/String;)V", "GetOnInviteRinging_JLjava_lang_String_ILjava_lang_String_Handler:Com.Portsip.IOnPortSIPEventInvoker, PortSip.Android")]
		void OnInviteRinging (long p0, string? p1, int p2, string? p3);
		
		/// <summary>
		/// ZZZ sits between the second and third strings, giving bool p3, p4 and p5 after p1 and
		/// p2.
		/// </summary>
		[global::Android.Runtime.Register ("onInviteSessionProgress", "(JLjava/lang/String;Ljava/lang/String;ZZZLjava/lang/String;)V", "GetOnInviteSessionProgress_JLjava_lang_String_Ljava_lang_String_ZZZLjava_lang_String_Handler:Com.Portsip.IOnPortSIPEventInvoker, PortSip.Android")]
		void OnInviteSessionProgress (long p0, string? p1, string? p2, bool p3, bool p4, bool p5, string? p6);
		
		/// <summary>
		/// One long, no return value.
		/// </summary>
		[global::Android.Runtime.Register ("onInviteTrying", "(J)V", "GetOnInviteTrying_JHandler:Com.Portsip.IOnPortSIPEventInvoker, PortSip.Android")]
		void OnInviteTrying (long p0);
		
		/// <summary>
		/// Like onInviteSessionProgress but with two booleans (ZZ) instead of three.
		/// </summary>
		[global::Android.Runtime.Register ("onInviteUpdated", "(JLjava/lang/String;Ljava/lang/String;ZZLjava/lang/String;)V", "GetOnInviteUpdated_JLjava_lang_String_Ljava_lang_String_ZZLjava_lang_String_Handler:Com.Portsip.IOnPortSIPEventInvoker, PortSip.Android")]
		void OnInviteUpdated (long p0, string? p1, string? p2, bool p3, bool p4, string? p5);
		
		/// <summary>
		/// (JLjava/lang/String;)V decodes as long and string.
		/// </summary>
		[global::Android.Runtime.Register ("onPlayAudioFileFinished", "(JLjava/lang/String;)V", "GetOnPlayAudioFileFinished_JLjava_lang_String_Handler:Com.Portsip.IOnPortSIPEventInvoker, PortSip.Android")]
		void OnPlayAudioFileFinished (long p0, string? p1);
		
		/// <summary>
		/// One long only.
		/// </summary>
		[global::Android.Runtime.Register ("onPlayVideoFileFinished", "(J)V", "GetOnPlayVideoFileFinished_JHandler:Com.Portsip.IOnPortSIPEventInvoker, PortSip.Android")]
		void OnPlayVideoFileFinished (long p0);
		
		/// <summary>
		/// Two strings and no long.
		/// </summary>
		[global::Android.Runtime.Register ("onPresenceOffline", "(Ljava/lang/String;Ljava/lang/String;)V", "GetOnPresenceOffline_Ljava_lang_String_Ljava_lang_String_Handler:Com.Portsip.IOnPortSIPEventInvoker, PortSip.Android")]
		void OnPresenceOffline (string? p0, string? p1);
		
		/// <summary>
		/// Three strings and no long.
		/// </summary>
		[global::Android.Runtime.Register ("onPresenceOnline", "(Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;)V", "GetOnPresenceOnline_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Handler:Com.Portsip.IOnPortSIPEventInvoker, PortSip.Android")]
		void OnPresenceOnline (string? p0, string? p1, string? p2);
		
		/// <summary>
		/// One long followed by three strings.
		/// </summary>
		[global::Android.Runtime.Register ("onPresenceRecvSubscribe", "(JLjava/lang/String;Ljava/lang/String;Ljava/lang/String;)V", "GetOnPresenceRecvSubscribe_JLjava_lang_String_Ljava_lang_String_Ljava_lang_String_Handler:Com.Portsip.IOnPortSIPEventInvoker, PortSip.Android")]
		void OnPresenceRecvSubscribe (long p0, string? p1, string? p2, string? p3);
		
		/// <summary>
		/// (JZ[BI)V decodes as long, bool, byte[] and int; the handler name spells it JZarrayBI.
		/// </summary>
		[global::Android.Runtime.Register ("onReceivedRTPPacket", "(JZ[BI)V", "GetOnReceivedRTPPacket_JZarrayBIHandler:Com.Portsip.IOnPortSIPEventInvoker, PortSip.Android")]
		void OnReceivedRTPPacket (long p0, bool p1, byte[]? p2, int p3);
		
		/// <summary>
		/// JJ gives two long parameters, p0 and p1, ahead of three strings.
		/// </summary>
		[global::Android.Runtime.Register ("onReceivedRefer", "(JJLjava/lang/String;Ljava/lang/String;Ljava/lang/String;)V", "GetOnReceivedRefer_JJLjava_lang_String_Ljava_lang_String_Ljava_lang_String_Handler:Com.Portsip.IOnPortSIPEventInvoker, PortSip.Android")]
		void OnReceivedRefer (long p0, long p1, string? p2, string? p3, string? p4);
		
		/// <summary>
		/// Long plus string, the same shape as onSendingSignaling.
		/// </summary>
		[global::Android.Runtime.Register ("onReceivedSignaling", "(JLjava/lang/String;)V", "GetOnReceivedSignaling_JLjava_lang_String_Handler:Com.Portsip.IOnPortSIPEventInvoker, PortSip.Android")]
		void OnReceivedSignaling (long p0, string? p1);
		
		/// <summary>
		/// (JI)V decodes as long and int.
		/// </summary>
		[global::Android.Runtime.Register ("onRecvDtmfTone", "(JI)V", "GetOnRecvDtmfTone_JIHandler:Com.Portsip.IOnPortSIPEventInvoker, PortSip.Android")]
		void OnRecvDtmfTone (long p0, int p1);
		
		/// <summary>
		/// A single string.
		/// </summary>
		[global::Android.Runtime.Register ("onRecvInfo", "(Ljava/lang/String;)V", "GetOnRecvInfo_Ljava_lang_String_Handler:Com.Portsip.IOnPortSIPEventInvoker, PortSip.Android")]
		void OnRecvInfo (string? p0);
		
		/// <summary>
		/// Two strings come before the byte array, and an int follows it: long, string, string,
		/// byte[], int.
		/// </summary>
		[global::Android.Runtime.Register ("onRecvMessage", "(JLjava/lang/String;Ljava/lang/String;[BI)V", "GetOnRecvMessage_JLjava_lang_String_Ljava_lang_String_arrayBIHandler:Com.Portsip.IOnPortSIPEventInvoker, PortSip.Android")]
		void OnRecvMessage (long p0, string? p1, string? p2, byte[]? p3, int p4);
		
		/// <summary>
		/// long, string, byte[], int; the handler suffix is JLjava_lang_String_arrayBI.
		/// </summary>
		[global::Android.Runtime.Register ("onRecvNotifyOfSubscription", "(JLjava/lang/String;[BI)V", "GetOnRecvNotifyOfSubscription_JLjava_lang_String_arrayBIHandler:Com.Portsip.IOnPortSIPEventInvoker, PortSip.Android")]
		void OnRecvNotifyOfSubscription (long p0, string? p1, byte[]? p2, int p3);
		
		/// <summary>
		/// A single string, the same shape as onRecvInfo.
		/// </summary>
		[global::Android.Runtime.Register ("onRecvOptions", "(Ljava/lang/String;)V", "GetOnRecvOptions_Ljava_lang_String_Handler:Com.Portsip.IOnPortSIPEventInvoker, PortSip.Android")]
		void OnRecvOptions (string? p0);
		
		/// <summary>
		/// Nine parameters: six strings, a byte array, an int and a final string, with no leading
		/// long.
		/// </summary>
		[global::Android.Runtime.Register ("onRecvOutOfDialogMessage", "(Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;[BILjava/lang/String;)V", "GetOnRecvOutOfDialogMessage_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_arrayBILjava_lang_String_Handler:Com.Portsip.IOnPortSIPEventInvoker, PortSip.Android")]
		void OnRecvOutOfDialogMessage (string? p0, string? p1, string? p2, string? p3, string? p4, string? p5, byte[]? p6, int p7, string? p8);
		
		/// <summary>
		/// (J)V.
		/// </summary>
		[global::Android.Runtime.Register ("onReferAccepted", "(J)V", "GetOnReferAccepted_JHandler:Com.Portsip.IOnPortSIPEventInvoker, PortSip.Android")]
		void OnReferAccepted (long p0);
		
		/// <summary>
		/// (JLjava/lang/String;I)V, the same shape as onACTVTransferFailure.
		/// </summary>
		[global::Android.Runtime.Register ("onReferRejected", "(JLjava/lang/String;I)V", "GetOnReferRejected_JLjava_lang_String_IHandler:Com.Portsip.IOnPortSIPEventInvoker, PortSip.Android")]
		void OnReferRejected (long p0, string? p1, int p2);
		
		/// <summary>
		/// string, int, string with no long; onRegisterSuccess has the identical signature.
		/// </summary>
		[global::Android.Runtime.Register ("onRegisterFailure", "(Ljava/lang/String;ILjava/lang/String;)V", "GetOnRegisterFailure_Ljava_lang_String_ILjava_lang_String_Handler:Com.Portsip.IOnPortSIPEventInvoker, PortSip.Android")]
		void OnRegisterFailure (string? p0, int p1, string? p2);
		
		/// <summary>
		/// Same signature as onRegisterFailure, so the shared shape alone cannot tell the two
		/// apart.
		/// </summary>
		[global::Android.Runtime.Register ("onRegisterSuccess", "(Ljava/lang/String;ILjava/lang/String;)V", "GetOnRegisterSuccess_Ljava_lang_String_ILjava_lang_String_Handler:Com.Portsip.IOnPortSIPEventInvoker, PortSip.Android")]
		void OnRegisterSuccess (string? p0, int p1, string? p2);
		
		/// <summary>
		/// (J)V.
		/// </summary>
		[global::Android.Runtime.Register ("onRemoteHold", "(J)V", "GetOnRemoteHold_JHandler:Com.Portsip.IOnPortSIPEventInvoker, PortSip.Android")]
		void OnRemoteHold (long p0);
		
		/// <summary>
		/// long, two strings, then two booleans.
		/// </summary>
		[global::Android.Runtime.Register ("onRemoteUnHold", "(JLjava/lang/String;Ljava/lang/String;ZZ)V", "GetOnRemoteUnHold_JLjava_lang_String_Ljava_lang_String_ZZHandler:Com.Portsip.IOnPortSIPEventInvoker, PortSip.Android")]
		void OnRemoteUnHold (long p0, string? p1, string? p2, bool p3, bool p4);
		
		/// <summary>
		/// Two longs, then a string and an int.
		/// </summary>
		[global::Android.Runtime.Register ("onSendMessageFailure", "(JJLjava/lang/String;I)V", "GetOnSendMessageFailure_JJLjava_lang_String_IHandler:Com.Portsip.IOnPortSIPEventInvoker, PortSip.Android")]
		void OnSendMessageFailure (long p0, long p1, string? p2, int p3);
		
		/// <summary>
		/// (JJ)V gives two longs and nothing else.
		/// </summary>
		[global::Android.Runtime.Register ("onSendMessageSuccess", "(JJ)V", "GetOnSendMessageSuccess_JJHandler:Com.Portsip.IOnPortSIPEventInvoker, PortSip.Android")]
		void OnSendMessageSuccess (long p0, long p1);
		
		/// <summary>
		/// long, five strings and a trailing int.
		/// </summary>
		[global::Android.Runtime.Register ("onSendOutOfDialogMessageFailure", "(JLjava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;I)V", "GetOnSendOutOfDialogMessageFailure_JLjava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_IHandler:Com.Portsip.IOnPortSIPEventInvoker, PortSip.Android")]
		void OnSendOutOfDialogMessageFailure (long p0, string? p1, string? p2, string? p3, string? p4, string? p5, int p6);
		
		/// <summary>
		/// long and four strings; this is onSendOutOfDialogMessageFailure without its trailing int.
		/// </summary>
		[global::Android.Runtime.Register ("onSendOutOfDialogMessageSuccess", "(JLjava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;)V", "GetOnSendOutOfDialogMessageSuccess_JLjava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Handler:Com.Portsip.IOnPortSIPEventInvoker, PortSip.Android")]
		void OnSendOutOfDialogMessageSuccess (long p0, string? p1, string? p2, string? p3, string? p4);
		
		/// <summary>
		/// Same (JZ[BI)V shape as onReceivedRTPPacket.
		/// </summary>
		[global::Android.Runtime.Register ("onSendingRTPPacket", "(JZ[BI)V", "GetOnSendingRTPPacket_JZarrayBIHandler:Com.Portsip.IOnPortSIPEventInvoker, PortSip.Android")]
		void OnSendingRTPPacket (long p0, bool p1, byte[]? p2, int p3);
		
		/// <summary>
		/// Long plus string, like onReceivedSignaling.
		/// </summary>
		[global::Android.Runtime.Register ("onSendingSignaling", "(JLjava/lang/String;)V", "GetOnSendingSignaling_JLjava_lang_String_Handler:Com.Portsip.IOnPortSIPEventInvoker, PortSip.Android")]
		void OnSendingSignaling (long p0, string? p1);
		
		/// <summary>
		/// (JI)V gives long and int.
		/// </summary>
		[global::Android.Runtime.Register ("onSubscriptionFailure", "(JI)V", "GetOnSubscriptionFailure_JIHandler:Com.Portsip.IOnPortSIPEventInvoker, PortSip.Android")]
		void OnSubscriptionFailure (long p0, int p1);
		
		/// <summary>
		/// (J)V.
		/// </summary>
		[global::Android.Runtime.Register ("onSubscriptionTerminated", "(J)V", "GetOnSubscriptionTerminated_JHandler:Com.Portsip.IOnPortSIPEventInvoker, PortSip.Android")]
		void OnSubscriptionTerminated (long p0);
		
		/// <summary>
		/// (J)V.
		/// </summary>
		[global::Android.Runtime.Register ("onTransferRinging", "(J)V", "GetOnTransferRinging_JHandler:Com.Portsip.IOnPortSIPEventInvoker, PortSip.Android")]
		void OnTransferRinging (long p0);
		
		/// <summary>
		/// (J)V.
		/// </summary>
		[global::Android.Runtime.Register ("onTransferTrying", "(J)V", "GetOnTransferTrying_JHandler:Com.Portsip.IOnPortSIPEventInvoker, PortSip.Android")]
		void OnTransferTrying (long p0);
		
		/// <summary>
		/// (JIII[BI)V decodes as long, three ints, a byte array and an int, in that order.
		/// </summary>
		[global::Android.Runtime.Register ("onVideoRawCallback", "(JIII[BI)V", "GetOnVideoRawCallback_JIIIarrayBIHandler:Com.Portsip.IOnPortSIPEventInvoker, PortSip.Android")]
		void OnVideoRawCallback (long p0, int p1, int p2, int p3, byte[]? p4, int p5);
		
		/// <summary>
		/// One string then four ints (IIII); onWaitingVoiceMessage shares this exact signature.
		/// </summary>
		[global::Android.Runtime.Register ("onWaitingFaxMessage", "(Ljava/lang/String;IIII)V", "GetOnWaitingFaxMessage_Ljava_lang_String_IIIIHandler:Com.Portsip.IOnPortSIPEventInvoker, PortSip.Android")]
		void OnWaitingFaxMessage (string? p0, int p1, int p2, int p3, int p4);
		
		/// <summary>
		/// Identical signature to onWaitingFaxMessage; the distinct Java name in the first string
		/// is the only thing that binds it separately.
		/// </summary>
		[global::Android.Runtime.Register ("onWaitingVoiceMessage", "(Ljava/lang/String;IIII)V", "GetOnWaitingVoiceMessage_Ljava_lang_String_IIIIHandler:Com.Portsip.IOnPortSIPEventInvoker, PortSip.Android")]
		void OnWaitingVoiceMessage (string? p0, int p1, int p2, int p3, int p4);
	}
}
