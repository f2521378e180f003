/*
 * Exposes a group of Java instance methods of the com.valterel ValteRelSdk class to C# and lets C#
 * subclasses override them when Java calls them. Each Java method has two paths. A public virtual
 * wrapper packs its arguments into a stack buffer of JNI values and invokes the Java method by
 * name and JNI signature through the shared _members lookup. A static n_ callback is reached from
 * Java when a managed subclass overrides that method; it recovers the C# instance from the JNI
 * handle and calls the override. The Get...Handler methods build each callback delegate once,
 * store it in a cb_ field, and hand it to the runtime named in each Register attribute. Strings
 * and byte arrays cross as JNI local references that the wrapper releases after the call, and byte
 * arrays are copied both ways so changes made on either side reach the caller's array.
 */
using System;
using System.Runtime.CompilerServices;
using Android.Runtime;
using Java.Interop;

namespace Com.Valterel {
	public partial class ValteRelSdk : global::Java.Lang.Object {
#pragma warning disable 0169
		/// <summary>
		/// Entry point Java uses when a managed subclass overrides removeAddedSipMessageHeader; the
		/// long id arrives unchanged and the int result goes straight back to Java without
		/// translation.
		/// </summary>
		static int n_RemoveAddedSipMessageHeader_J (IntPtr jnienv, IntPtr native__this, long addedSipMessageId)
		{
			// DoNotTransfer leaves the JNI reference owned by the Java caller, so the managed peer
			// is found or wrapped without this method deleting native__this.
			var __this = global::Java.Lang.Object.GetObject<Com.Valterel.ValteRelSdk> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.RemoveAddedSipMessageHeader (addedSipMessageId);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.valterel']/class[@name='ValteRelSdk']/method[@name='removeAddedSipMessageHeader' and count(parameter)=1 and parameter[1][@type='long']]"
		[Register ("removeAddedSipMessageHeader", "(J)I", "GetRemoveAddedSipMessageHeader_JHandler")]
		public virtual unsafe int RemoveAddedSipMessageHeader (long addedSipMessageId)
		{
			// The one-slot stackalloc buffer holds the single long argument on the stack, so no
			// heap allocation is made; the pointer is only valid during this call and must not be
			// stored.
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (addedSipMessageId);
			return _members.InstanceMethods.InvokeVirtualInt32Method ("removeAddedSipMessageHeader.(J)I", this, __args);
		}

#pragma warning disable 0169
		/// <summary>
		/// Creates the callback delegate on first request and caches it in
		/// cb_removeFromConference_J, so later requests return the same delegate object, which the
		/// static field also keeps reachable while native code may call it.
		/// </summary>
		static Delegate GetRemoveFromConference_JHandler ()
		{
			if (cb_removeFromConference_J == null)
				cb_removeFromConference_J = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPJ_I) n_RemoveFromConference_J);
			return cb_removeFromConference_J;
		}

		static int n_RemoveFromConference_J (IntPtr jnienv, IntPtr native__this, long sessionId)
		{
			// The instance recovered here is the C# subclass object, so the call below runs its
			// override rather than going back into Java.
			var __this = global::Java.Lang.Object.GetObject<Com.Valterel.ValteRelSdk> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.RemoveFromConference (sessionId);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.valterel']/class[@name='ValteRelSdk']/method[@name='removeFromConference' and count(parameter)=1 and parameter[1][@type='long']]"
		[Register ("removeFromConference", "(J)I", "GetRemoveFromConference_JHandler")]
		public virtual unsafe int RemoveFromConference (long sessionId)
		{
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (sessionId);
			// The session id is passed through unchanged; the int result is whatever the Java
			// removeFromConference returns, with no checks added here.
			return _members.InstanceMethods.InvokeVirtualInt32Method ("removeFromConference.(J)I", this, __args);
		}

#pragma warning disable 0169
		/// <summary>
		/// Same lazy caching as the other handlers: the delegate is built only when
		/// cb_removeModifiedSipMessageHeader_J is still null.
		/// </summary>
		static Delegate GetRemoveModifiedSipMessageHeader_JHandler ()
		{
			if (cb_removeModifiedSipMessageHeader_J == null)
				cb_removeModifiedSipMessageHeader_J = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPJ_I) n_RemoveModifiedSipMessageHeader_J);
			return cb_removeModifiedSipMessageHeader_J;
		}

		static int n_RemoveModifiedSipMessageHeader_J (IntPtr jnienv, IntPtr native__this, long modifiedSipMessageId)
		{
			// Recovers the managed peer without taking ownership of the JNI handle, then forwards
			// the long id to the managed override.
			var __this = global::Java.Lang.Object.GetObject<Com.Valterel.ValteRelSdk> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.RemoveModifiedSipMessageHeader (modifiedSipMessageId);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.valterel']/class[@name='ValteRelSdk']/method[@name='removeModifiedSipMessageHeader' and count(parameter)=1 and parameter[1][@type='long']]"
		[Register ("removeModifiedSipMessageHeader", "(J)I", "GetRemoveModifiedSipMessageHeader_JHandler")]
		public virtual unsafe int RemoveModifiedSipMessageHeader (long modifiedSipMessageId)
		{
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (modifiedSipMessageId);
			// The signature string must stay identical to the Register attribute's (J)I; a
			// mismatch would make the runtime look up a different or missing Java method.
			return _members.InstanceMethods.InvokeVirtualInt32Method ("removeModifiedSipMessageHeader.(J)I", this, __args);
		}

#pragma warning disable 0169
		/// <summary>
		/// _JniMarshal_PP_V in the handler carries only the environment and this pointers and
		/// returns nothing, matching the ()V signature of removeUser.
		/// </summary>
		static Delegate GetRemoveUserHandler ()
		{
			if (cb_removeUser == null)
				cb_removeUser = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_RemoveUser);
			return cb_removeUser;
		}

		static void n_RemoveUser (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<Com.Valterel.ValteRelSdk> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Nothing is returned to Java here because the Java method is void.
			__this.RemoveUser ();
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.valterel']/class[@name='ValteRelSdk']/method[@name='removeUser' and count(parameter)=0]"
		[Register ("removeUser", "()V", "GetRemoveUserHandler")]
		public virtual unsafe void RemoveUser ()
		{
			// With no parameters the argument pointer is null rather than an empty stackalloc
			// buffer.
			_members.InstanceMethods.InvokeVirtualVoidMethod ("removeUser.()V", this, null);
		}

#pragma warning disable 0169
		static Delegate GetSendDtmf_JIIIZHandler ()
		{
			if (cb_sendDtmf_JIIIZ == null)
				cb_sendDtmf_JIIIZ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPJIIIZ_I) n_SendDtmf_JIIIZ);
			return cb_sendDtmf_JIIIZ;
		}

		/// <summary>
		/// enum_dtmfMethod arrives as a plain int; its allowed values are set by the Java side and
		/// it is forwarded without any check or conversion.
		/// </summary>
		static int n_SendDtmf_JIIIZ (IntPtr jnienv, IntPtr native__this, long sessionId, int enum_dtmfMethod, int code, int dtmfDuration, bool playDtmfTone)
		{
			var __this = global::Java.Lang.Object.GetObject<Com.Valterel.ValteRelSdk> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.SendDtmf (sessionId, enum_dtmfMethod, code, dtmfDuration, playDtmfTone);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.valterel']/class[@name='ValteRelSdk']/method[@name='sendDtmf' and count(parameter)=5 and parameter[1][@type='long'] and parameter[2][@type='int'] and parameter[3][@type='int'] and parameter[4][@type='int'] and parameter[5][@type='boolean']]"
		[Register ("sendDtmf", "(JIIIZ)I", "GetSendDtmf_JIIIZHandler")]
		public virtual unsafe int SendDtmf (long sessionId, int enum_dtmfMethod, int code, int dtmfDuration, bool playDtmfTone)
		{
			// Five slots in Java parameter order; decoding (JIIIZ)I: slot 0 is the long sessionId,
			// slots 1 to 3 are the ints enum_dtmfMethod, code and dtmfDuration, and slot 4 is the
			// boolean playDtmfTone.
			JniArgumentValue* __args = stackalloc JniArgumentValue [5];
			__args [0] = new JniArgumentValue (sessionId);
			__args [1] = new JniArgumentValue (enum_dtmfMethod);
			__args [2] = new JniArgumentValue (code);
			__args [3] = new JniArgumentValue (dtmfDuration);
			__args [4] = new JniArgumentValue (playDtmfTone);
			// Order in the buffer must follow the signature exactly, since JNI reads the slots by
			// position, not by name.
			return _members.InstanceMethods.InvokeVirtualInt32Method ("sendDtmf.(JIIIZ)I", this, __args);
		}

#pragma warning disable 0169
		static Delegate GetSendInfo_JLjava_lang_String_Ljava_lang_String_Ljava_lang_String_Handler ()
		{
			// The cached delegate is typed _JniMarshal_PPJLLL_I: a long and three object
			// references (the strings) after the two pointers, returning int.
			if (cb_sendInfo_JLjava_lang_String_Ljava_lang_String_Ljava_lang_String_ == null)
				cb_sendInfo_JLjava_lang_String_Ljava_lang_String_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPJLLL_I) n_SendInfo_JLjava_lang_String_Ljava_lang_String_Ljava_lang_String_);
			return cb_sendInfo_JLjava_lang_String_Ljava_lang_String_Ljava_lang_String_;
		}

		static int n_SendInfo_JLjava_lang_String_Ljava_lang_String_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, long sessionId, IntPtr native_mimeType, IntPtr native_subMimeType, IntPtr native_infoContents)
		{
			var __this = global::Java.Lang.Object.GetObject<Com.Valterel.ValteRelSdk> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// GetString reads the Java string into a new managed string; the local reference stays
			// owned by the JNI caller, so it is not deleted here.
			string mimeType = JNIEnv.GetString (native_mimeType, JniHandleOwnership.DoNotTransfer);
			string subMimeType = JNIEnv.GetString (native_subMimeType, JniHandleOwnership.DoNotTransfer);
			string infoContents = JNIEnv.GetString (native_infoContents, JniHandleOwnership.DoNotTransfer);
			// The three strings are converted before the call so the override receives ordinary C#
			// strings; the int result is returned to Java unchanged.
			int __ret = __this.SendInfo (sessionId, mimeType, subMimeType, infoContents);
			return __ret;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.valterel']/class[@name='ValteRelSdk']/method[@name='sendInfo' and count(parameter)=4 and parameter[1][@type='long'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='java.lang.String'] and parameter[4][@type='java.lang.String']]"
		[Register ("sendInfo", "(JLjava/lang/String;Ljava/lang/String;Ljava/lang/String;)I", "GetSendInfo_JLjava_lang_String_Ljava_lang_String_Ljava_lang_String_Handler")]
		public virtual unsafe int SendInfo (long sessionId, string? mimeType, string? subMimeType, string? infoContents)
		{
			// Each NewString creates a Java string and a JNI local reference; three strings mean
			// three local references held until the finally block below.
			IntPtr native_mimeType = JNIEnv.NewString (mimeType);
			IntPtr native_subMimeType = JNIEnv.NewString (subMimeType);
			IntPtr native_infoContents = JNIEnv.NewString (infoContents);
			// The buffer holds the long id first, then the three string references, matching the
			// order in (JLjava/lang/String;Ljava/lang/String;Ljava/lang/String;)I.
			var __args = stackalloc JniArgumentValue [4];
			__args [0] = new JniArgumentValue (sessionId);
			__args [1] = new JniArgumentValue (native_mimeType);
			__args [2] = new JniArgumentValue (native_subMimeType);
			__args [3] = new JniArgumentValue (native_infoContents);
			try {
				return _members.InstanceMethods.InvokeVirtualInt32Method ("sendInfo.(JLjava/lang/String;Ljava/lang/String;Ljava/lang/String;)I", this, __args);
			} finally {
				// Deleting in finally releases the local references even when the Java call
				// throws, so repeated calls do not fill the JNI local reference table.
				JNIEnv.DeleteLocalRef (native_mimeType);
				JNIEnv.DeleteLocalRef (native_subMimeType);
				JNIEnv.DeleteLocalRef (native_infoContents);
			}
		}

#pragma warning disable 0169
		static Delegate GetSendMessage_JLjava_lang_String_Ljava_lang_String_arrayBIHandler ()
		{
			// _JniMarshal_PPJLLLI_J: a long, three references (two strings and the byte array),
			// and an int, returning long, the shape of
			// (JLjava/lang/String;Ljava/lang/String;[BI)J.
			if (cb_sendMessage_JLjava_lang_String_Ljava_lang_String_arrayBI == null)
				cb_sendMessage_JLjava_lang_String_Ljava_lang_String_arrayBI = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPJLLLI_J) n_SendMessage_JLjava_lang_String_Ljava_lang_String_arrayBI);
			return cb_sendMessage_JLjava_lang_String_Ljava_lang_String_arrayBI;
		}

		static long n_SendMessage_JLjava_lang_String_Ljava_lang_String_arrayBI (IntPtr jnienv, IntPtr native__this, long sessionId, IntPtr native_mimeType, IntPtr native_subMimeType, IntPtr native_message, int messageLength)
		{
			var __this = global::Java.Lang.Object.GetObject<Com.Valterel.ValteRelSdk> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			string mimeType = JNIEnv.GetString (native_mimeType, JniHandleOwnership.DoNotTransfer);
			string subMimeType = JNIEnv.GetString (native_subMimeType, JniHandleOwnership.DoNotTransfer);
			// GetArray copies the Java byte array into a fresh managed array, so the override
			// works on a copy, not on the Java memory.
			byte[] message = (byte[]?) JNIEnv.GetArray (native_message, JniHandleOwnership.DoNotTransfer, typeof (byte));
			// messageLength is forwarded separately and is not compared with message.Length here.
			long __ret = __this.SendMessage (sessionId, mimeType, subMimeType, message, messageLength);
			// Copying the managed array back after the override lets changes made in C# reach the
			// Java array the caller passed; when Java passed no array, message is null and nothing
			// is copied.
			if (message != null)
				JNIEnv.CopyArray (message, native_message);
			return __ret;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.valterel']/class[@name='ValteRelSdk']/method[@name='sendMessage' and count(parameter)=5 and parameter[1][@type='long'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='java.lang.String'] and parameter[4][@type='byte[]'] and parameter[5][@type='int']]"
		[Register ("sendMessage", "(JLjava/lang/String;Ljava/lang/String;[BI)J", "GetSendMessage_JLjava_lang_String_Ljava_lang_String_arrayBIHandler")]
		public virtual unsafe long SendMessage (long sessionId, string? mimeType, string? subMimeType, byte[]? message, int messageLength)
		{
			IntPtr native_mimeType = JNIEnv.NewString (mimeType);
			IntPtr native_subMimeType = JNIEnv.NewString (subMimeType);
			// NewArray copies the managed bytes into a new Java byte array, so Java sees a
			// snapshot of message taken at this point.
			IntPtr native_message = JNIEnv.NewArray (message);
			var __args = stackalloc JniArgumentValue [5];
			__args [0] = new JniArgumentValue (sessionId);
			__args [1] = new JniArgumentValue (native_mimeType);
			__args [2] = new JniArgumentValue (native_subMimeType);
			__args [3] = new JniArgumentValue (native_message);
			__args [4] = new JniArgumentValue (messageLength);
			try {
				// The J at the end of the signature means a long result, which is why the Int64
				// invoke is used instead of the Int32 one.
				return _members.InstanceMethods.InvokeVirtualInt64Method ("sendMessage.(JLjava/lang/String;Ljava/lang/String;[BI)J", this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_mimeType);
				JNIEnv.DeleteLocalRef (native_subMimeType);
				// Copying native_message back into message before deleting the reference makes
				// changes the Java method made to its array visible in the caller's array; the
				// copy must happen first, because after deletion the Java array can no longer be
				// read.
				if (message != null) {
					JNIEnv.CopyArray (native_message, message);
					JNIEnv.DeleteLocalRef (native_message);
				}
				// KeepAlive keeps the managed array reachable until after the copy-back, so the
				// collector cannot reclaim it while the call and copy are still in progress.
				GC.KeepAlive (message);}
		}

#pragma warning disable 0169
		static Delegate GetSendOptions_Ljava_lang_String_Ljava_lang_String_Handler ()
		{
			// _JniMarshal_PPLL_I: two references after the pointers, returning int, matching
			// (Ljava/lang/String;Ljava/lang/String;)I.
			if (cb_sendOptions_Ljava_lang_String_Ljava_lang_String_ == null)
				cb_sendOptions_Ljava_lang_String_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLL_I) n_SendOptions_Ljava_lang_String_Ljava_lang_String_);
			return cb_sendOptions_Ljava_lang_String_Ljava_lang_String_;
		}

		static int n_SendOptions_Ljava_lang_String_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_to, IntPtr native_sdp)
		{
			var __this = global::Java.Lang.Object.GetObject<Com.Valterel.ValteRelSdk> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			string to = JNIEnv.GetString (native_to, JniHandleOwnership.DoNotTransfer);
			string sdp = JNIEnv.GetString (native_sdp, JniHandleOwnership.DoNotTransfer);
			// Both strings are converted first, so the override receives the recipient and SDP
			// text as C# strings.
			int __ret = __this.SendOptions (to, sdp);
			return __ret;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.valterel']/class[@name='ValteRelSdk']/method[@name='sendOptions' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.String']]"
		[Register ("sendOptions", "(Ljava/lang/String;Ljava/lang/String;)I", "GetSendOptions_Ljava_lang_String_Ljava_lang_String_Handler")]
		public virtual unsafe int SendOptions (string? to, string? sdp)
		{
			IntPtr native_to = JNIEnv.NewString (to);
			// Two local references are created here and both must be deleted in the finally block,
			// whatever the outcome of the call.
			IntPtr native_sdp = JNIEnv.NewString (sdp);
			var __args = stackalloc JniArgumentValue [2];
			__args [0] = new JniArgumentValue (native_to);
			__args [1] = new JniArgumentValue (native_sdp);
			try {
				// Unlike the session methods above, this signature has no long id; the buffer
				// holds only the two string references.
				return _members.InstanceMethods.InvokeVirtualInt32Method ("sendOptions.(Ljava/lang/String;Ljava/lang/String;)I", this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_to);
				JNIEnv.DeleteLocalRef (native_sdp);
			}
		}

#pragma warning disable 0169
		static Delegate GetSendOutOfDialogMessage_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_ZarrayBIHandler ()
		{
			// _JniMarshal_PPLLLZLI_J: three string references, a boolean, the byte array reference
			// and an int, returning long.
			if (cb_sendOutOfDialogMessage_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_ZarrayBI == null)
				cb_sendOutOfDialogMessage_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_ZarrayBI = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLLLZLI_J) n_SendOutOfDialogMessage_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_ZarrayBI);
			return cb_sendOutOfDialogMessage_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_ZarrayBI;
		}

		static long n_SendOutOfDialogMessage_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_ZarrayBI (IntPtr jnienv, IntPtr native__this, IntPtr native_to, IntPtr native_mimeType, IntPtr native_subMimeType, bool isSMS, IntPtr native_message, int messageLength)
		{
			var __this = global::Java.Lang.Object.GetObject<Com.Valterel.ValteRelSdk> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			string to = JNIEnv.GetString (native_to, JniHandleOwnership.DoNotTransfer);
			string mimeType = JNIEnv.GetString (native_mimeType, JniHandleOwnership.DoNotTransfer);
			string subMimeType = JNIEnv.GetString (native_subMimeType, JniHandleOwnership.DoNotTransfer);
			// The array is copied into managed memory before the override runs and written back
			// after it, as in the in-dialog message callback.
			byte[] message = (byte[]?) JNIEnv.GetArray (native_message, JniHandleOwnership.DoNotTransfer, typeof (byte));
			// Parameter order differs from SendMessage: the recipient comes first, and isSMS sits
			// between the MIME strings and the byte array.
			long __ret = __this.SendOutOfDialogMessage (to, mimeType, subMimeType, isSMS, message, messageLength);
			if (message != null)
				JNIEnv.CopyArray (message, native_message);
			return __ret;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.valterel']/class[@name='ValteRelSdk']/method[@name='sendOutOfDialogMessage' and count(parameter)=6 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='java.lang.String'] and parameter[4][@type='boolean'] and parameter[5][@type='byte[]'] and parameter[6][@type='int']]"
		[Register ("sendOutOfDialogMessage", "(Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Z[BI)J", "GetSendOutOfDialogMessage_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_ZarrayBIHandler")]
		public virtual unsafe long SendOutOfDialogMessage (string? to, string? mimeType, string? subMimeType, bool isSMS, byte[]? message, int messageLength)
		{
			IntPtr native_to = JNIEnv.NewString (to);
			IntPtr native_mimeType = JNIEnv.NewString (mimeType);
			IntPtr native_subMimeType = JNIEnv.NewString (subMimeType);
			// Four local references exist from here on: three strings and the Java copy of
			// message.
			IntPtr native_message = JNIEnv.NewArray (message);
			var __args = stackalloc JniArgumentValue [6];
			__args [0] = new JniArgumentValue (native_to);
			__args [1] = new JniArgumentValue (native_mimeType);
			__args [2] = new JniArgumentValue (native_subMimeType);
			// Slot 3 carries the boolean, matching the Z between the third string and [B in the
			// signature; moving it would shift every later slot.
			__args [3] = new JniArgumentValue (isSMS);
			__args [4] = new JniArgumentValue (native_message);
			__args [5] = new JniArgumentValue (messageLength);
			try {
				return _members.InstanceMethods.InvokeVirtualInt64Method ("sendOutOfDialogMessage.(Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Z[BI)J", this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_to);
				JNIEnv.DeleteLocalRef (native_mimeType);
				JNIEnv.DeleteLocalRef (native_subMimeType);
				if (message != null) {
					// Array changes made by Java are copied back before the reference is deleted,
					// the same order as in SendMessage.
					JNIEnv.CopyArray (native_message, message);
					JNIEnv.DeleteLocalRef (native_message);
				}
				GC.KeepAlive (message);}
		}

#pragma warning disable 0169
		static Delegate GetSendPcmStreamToRemote_JarrayBIHandler ()
		{
			// _JniMarshal_PPJLI_I: a long, the byte array reference and an int, returning int,
			// matching (J[BI)I.
			if (cb_sendPcmStreamToRemote_JarrayBI == null)
				cb_sendPcmStreamToRemote_JarrayBI = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPJLI_I) n_SendPcmStreamToRemote_JarrayBI);
			return cb_sendPcmStreamToRemote_JarrayBI;
		}

		static int n_SendPcmStreamToRemote_JarrayBI (IntPtr jnienv, IntPtr native__this, long sessionId, IntPtr native_data, int dataLength)
		{
			var __this = global::Java.Lang.Object.GetObject<Com.Valterel.ValteRelSdk> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// For a PCM buffer the copy-in and copy-back each cost one pass over the whole array,
			// so large buffers are copied twice per call.
			byte[] data = (byte[]?) JNIEnv.GetArray (native_data, JniHandleOwnership.DoNotTransfer, typeof (byte));
			int __ret = __this.SendPcmStreamToRemote (sessionId, data, dataLength);
			if (data != null)
				JNIEnv.CopyArray (data, native_data);
			return __ret;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.valterel']/class[@name='ValteRelSdk']/method[@name='sendPcmStreamToRemote' and count(parameter)=3 and parameter[1][@type='long'] and parameter[2][@type='byte[]'] and parameter[3][@type='int']]"
		[Register ("sendPcmStreamToRemote", "(J[BI)I", "GetSendPcmStreamToRemote_JarrayBIHandler")]
		public virtual unsafe int SendPcmStreamToRemote (long sessionId, byte[]? data, int dataLength)
		{
			// The Java array is as long as data, not dataLength; dataLength is passed separately
			// and not checked against it here.
			IntPtr native_data = JNIEnv.NewArray (data);
			var __args = stackalloc JniArgumentValue [3];
			__args [0] = new JniArgumentValue (sessionId);
			__args [1] = new JniArgumentValue (native_data);
			__args [2] = new JniArgumentValue (dataLength);
			try {
				return _members.InstanceMethods.InvokeVirtualInt32Method ("sendPcmStreamToRemote.(J[BI)I", this, __args);
			} finally {
				// Only a non-null data has a Java copy to read back and release; for null there is
				// nothing to copy or delete.
				if (data != null) {
					JNIEnv.CopyArray (native_data, data);
					JNIEnv.DeleteLocalRef (native_data);
				}
				// Keeps data reachable until the copy-back has finished.
				GC.KeepAlive (data);}
		}

#pragma warning disable 0169
		static Delegate GetSendSubscription_Ljava_lang_String_Ljava_lang_String_Handler ()
		{
			// _JniMarshal_PPLL_J: two string references returning long, matching the J result of
			// sendSubscription.
			if (cb_sendSubscription_Ljava_lang_String_Ljava_lang_String_ == null)
				cb_sendSubscription_Ljava_lang_String_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLL_J) n_SendSubscription_Ljava_lang_String_Ljava_lang_String_);
			return cb_sendSubscription_Ljava_lang_String_Ljava_lang_String_;
		}

		static long n_SendSubscription_Ljava_lang_String_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_to, IntPtr native_eventName)
		{
			var __this = global::Java.Lang.Object.GetObject<Com.Valterel.ValteRelSdk> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			string to = JNIEnv.GetString (native_to, JniHandleOwnership.DoNotTransfer);
			string eventName = JNIEnv.GetString (native_eventName, JniHandleOwnership.DoNotTransfer);
			// The long result from the override is returned to Java as is.
			long __ret = __this.SendSubscription (to, eventName);
			return __ret;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.valterel']/class[@name='ValteRelSdk']/method[@name='sendSubscription' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.String']]"
		[Register ("sendSubscription", "(Ljava/lang/String;Ljava/lang/String;)J", "GetSendSubscription_Ljava_lang_String_Ljava_lang_String_Handler")]
		public virtual unsafe long SendSubscription (string? to, string? eventName)
		{
			IntPtr native_to = JNIEnv.NewString (to);
			IntPtr native_eventName = JNIEnv.NewString (eventName);
			var __args = stackalloc JniArgumentValue [2];
			__args [0] = new JniArgumentValue (native_to);
			__args [1] = new JniArgumentValue (native_eventName);
			try {
				// Uses the Int64 invoke because the signature ends in J; the int variant would not
				// match this Java method.
				return _members.InstanceMethods.InvokeVirtualInt64Method ("sendSubscription.(Ljava/lang/String;Ljava/lang/String;)J", this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_to);
				// Both string references are released after the call regardless of success or
				// exception.
				JNIEnv.DeleteLocalRef (native_eventName);
			}
		}

#pragma warning disable 0169
		static Delegate GetSendVideo_JZHandler ()
		{
			if (cb_sendVideo_JZ == null)
				cb_sendVideo_JZ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPJZ_I) n_SendVideo_JZ);
			return cb_sendVideo_JZ;
		}

		static int n_SendVideo_JZ (IntPtr jnienv, IntPtr native__this, long sessionId, bool send)
		{
			var __this = global::Java.Lang.Object.GetObject<Com.Valterel.ValteRelSdk> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.SendVideo (sessionId, send);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.valterel']/class[@name='ValteRelSdk']/method[@name='sendVideo' and count(parameter)=2 and parameter[1][@type='long'] and parameter[2][@type='boolean']]"
		[Register ("sendVideo", "(JZ)I", "GetSendVideo_JZHandler")]
		public virtual unsafe int SendVideo (long sessionId, bool send)
		{
			// Two slots: the long session id, then the boolean send flag, in signature order.
			JniArgumentValue* __args = stackalloc JniArgumentValue [2];
			__args [0] = new JniArgumentValue (sessionId);
			__args [1] = new JniArgumentValue (send);
			return _members.InstanceMethods.InvokeVirtualInt32Method ("sendVideo.(JZ)I", this, __args);
		}

#pragma warning disable 0169
		static Delegate GetSendVideoStreamToRemote_JarrayBIIIHandler ()
		{
			// _JniMarshal_PPJLIII_I: a long, the byte array reference and three ints, returning
			// int, matching (J[BIII)I.
			if (cb_sendVideoStreamToRemote_JarrayBIII == null)
				cb_sendVideoStreamToRemote_JarrayBIII = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPJLIII_I) n_SendVideoStreamToRemote_JarrayBIII);
			return cb_sendVideoStreamToRemote_JarrayBIII;
		}

		static int n_SendVideoStreamToRemote_JarrayBIII (IntPtr jnienv, IntPtr native__this, long sessionId, IntPtr native_data, int dataLength, int width, int height)
		{
			var __this = global::Java.Lang.Object.GetObject<Com.Valterel.ValteRelSdk> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			byte[] data = (byte[]?) JNIEnv.GetArray (native_data, JniHandleOwnership.DoNotTransfer, typeof (byte));
			// width, height and dataLength are forwarded as given; nothing here checks that they
			// agree with the array size.
			int __ret = __this.SendVideoStreamToRemote (sessionId, data, dataLength, width, height);
			if (data != null)
				JNIEnv.CopyArray (data, native_data);
			return __ret;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.valterel']/class[@name='ValteRelSdk']/method[@name='sendVideoStreamToRemote' and count(parameter)=5 and parameter[1][@type='long'] and parameter[2][@type='byte[]'] and parameter[3][@type='int'] and parameter[4][@type='int'] and parameter[5][@type='int']]"
		[Register ("sendVideoStreamToRemote", "(J[BIII)I", "GetSendVideoStreamToRemote_JarrayBIIIHandler")]
		public virtual unsafe int SendVideoStreamToRemote (long sessionId, byte[]? data, int dataLength, int width, int height)
		{
			// The frame bytes are copied into a new Java array sized from data.Length.
			IntPtr native_data = JNIEnv.NewArray (data);
			var __args = stackalloc JniArgumentValue [5];
			__args [0] = new JniArgumentValue (sessionId);
			__args [1] = new JniArgumentValue (native_data);
			// Slots 2 to 4 hold dataLength, width and height; swapping width and height would
			// still match the signature but pass the wrong values.
			__args [2] = new JniArgumentValue (dataLength);
			__args [3] = new JniArgumentValue (width);
			__args [4] = new JniArgumentValue (height);
			try {
				return _members.InstanceMethods.InvokeVirtualInt32Method ("sendVideoStreamToRemote.(J[BIII)I", this, __args);
			} finally {
				if (data != null) {
					// Java-side changes to the frame are copied back into data before the local
					// reference is released.
					JNIEnv.CopyArray (native_data, data);
					JNIEnv.DeleteLocalRef (native_data);
				}
				GC.KeepAlive (data);}
		}

#pragma warning disable 0169
		static Delegate GetSendingRTPPacket_JZarrayBIHandler ()
		{
			// _JniMarshal_PPJZLI_V: a long, a boolean, the byte array reference and an int, with
			// no result, matching (JZ[BI)V.
			if (cb_sendingRTPPacket_JZarrayBI == null)
				cb_sendingRTPPacket_JZarrayBI = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPJZLI_V) n_SendingRTPPacket_JZarrayBI);
			return cb_sendingRTPPacket_JZarrayBI;
		}

		static void n_SendingRTPPacket_JZarrayBI (IntPtr jnienv, IntPtr native__this, long sessionId, bool isAudio, IntPtr native_RTPPacket, int packetSize)
		{
			var __this = global::Java.Lang.Object.GetObject<Com.Valterel.ValteRelSdk> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The packet is copied into managed memory for the override, and written back after it
			// so any edits reach the Java array.
			byte[] RTPPacket = (byte[]?) JNIEnv.GetArray (native_RTPPacket, JniHandleOwnership.DoNotTransfer, typeof (byte));
			// The method is void, so no value travels back to Java; only the copied-back packet
			// bytes do.
			__this.SendingRTPPacket (sessionId, isAudio, RTPPacket, packetSize);
			if (RTPPacket != null)
				JNIEnv.CopyArray (RTPPacket, native_RTPPacket);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.valterel']/class[@name='ValteRelSdk']/method[@name='sendingRTPPacket' and count(parameter)=4 and parameter[1][@type='long'] and parameter[2][@type='boolean'] and parameter[3][@type='byte[]'] and parameter[4][@type='int']]"
		[Register ("sendingRTPPacket", "(JZ[BI)V", "GetSendingRTPPacket_JZarrayBIHandler")]
		public virtual unsafe void SendingRTPPacket (long sessionId, bool isAudio, byte[]? RTPPacket, int packetSize)
		{
			// packetSize travels separately from the array; the Java copy is as long as RTPPacket
			// itself.
			IntPtr native_RTPPacket = JNIEnv.NewArray (RTPPacket);
			var __args = stackalloc JniArgumentValue [4];
			__args [0] = new JniArgumentValue (sessionId);
			__args [1] = new JniArgumentValue (isAudio);
			__args [2] = new JniArgumentValue (native_RTPPacket);
			__args [3] = new JniArgumentValue (packetSize);
			try {
				// The void invoke is used because the signature ends in V.
				_members.InstanceMethods.InvokeVirtualVoidMethod ("sendingRTPPacket.(JZ[BI)V", this, __args);
			} finally {
				if (RTPPacket != null) {
					// Copying back after the call means any changes Java made to the packet appear
					// in the caller's RTPPacket array.
					JNIEnv.CopyArray (native_RTPPacket, RTPPacket);
					JNIEnv.DeleteLocalRef (native_RTPPacket);
				}
				GC.KeepAlive (RTPPacket);}
		}

#pragma warning disable 0169
		static Delegate GetSetAudioBitrate_JIIHandler ()
		{
			// _JniMarshal_PPJII_I: a long and two ints, returning int, matching (JII)I.
			if (cb_setAudioBitrate_JII == null)
				cb_setAudioBitrate_JII = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPJII_I) n_SetAudioBitrate_JII);
			return cb_setAudioBitrate_JII;
		}

		static int n_SetAudioBitrate_JII (IntPtr jnienv, IntPtr native__this, long sessionId, int enum_audiocodec, int bitrateKbps)
		{
			var __this = global::Java.Lang.Object.GetObject<Com.Valterel.ValteRelSdk> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// enum_audiocodec and bitrateKbps are forwarded as plain ints; their meaning and
			// ranges are defined on the Java side.
			return __this.SetAudioBitrate (sessionId, enum_audiocodec, bitrateKbps);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.valterel']/class[@name='ValteRelSdk']/method[@name='setAudioBitrate' and count(parameter)=3 and parameter[1][@type='long'] and parameter[2][@type='int'] and parameter[3][@type='int']]"
		[Register ("setAudioBitrate", "(JII)I", "GetSetAudioBitrate_JIIHandler")]
		public virtual unsafe int SetAudioBitrate (long sessionId, int enum_audiocodec, int bitrateKbps)
		{
			// Three slots in order: sessionId, enum_audiocodec, bitrateKbps; no range check is
			// made on the bitrate here.
			JniArgumentValue* __args = stackalloc JniArgumentValue [3];
			__args [0] = new JniArgumentValue (sessionId);
			__args [1] = new JniArgumentValue (enum_audiocodec);
			__args [2] = new JniArgumentValue (bitrateKbps);
			return _members.InstanceMethods.InvokeVirtualInt32Method ("setAudioBitrate.(JII)I", this, __args);
		}

#pragma warning disable 0169
		static Delegate GetSetAudioCodecParameter_ILjava_lang_String_Handler ()
		{
			// _JniMarshal_PPIL_I: an int and one reference, returning int, matching
			// (ILjava/lang/String;)I; this method takes no session id.
			if (cb_setAudioCodecParameter_ILjava_lang_String_ == null)
				cb_setAudioCodecParameter_ILjava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPIL_I) n_SetAudioCodecParameter_ILjava_lang_String_);
			return cb_setAudioCodecParameter_ILjava_lang_String_;
		}

		static int n_SetAudioCodecParameter_ILjava_lang_String_ (IntPtr jnienv, IntPtr native__this, int enum_audiocodec, IntPtr native_sdpParameter)
		{
			var __this = global::Java.Lang.Object.GetObject<Com.Valterel.ValteRelSdk> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The SDP parameter string is read into managed memory without taking ownership of the
			// Java reference.
			string sdpParameter = JNIEnv.GetString (native_sdpParameter, JniHandleOwnership.DoNotTransfer);
			int __ret = __this.SetAudioCodecParameter (enum_audiocodec, sdpParameter);
			return __ret;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.valterel']/class[@name='ValteRelSdk']/method[@name='setAudioCodecParameter' and count(parameter)=2 and parameter[1][@type='int'] and parameter[2][@type='java.lang.String']]"
		[Register ("setAudioCodecParameter", "(ILjava/lang/String;)I", "GetSetAudioCodecParameter_ILjava_lang_String_Handler")]
		public virtual unsafe int SetAudioCodecParameter (int enum_audiocodec, string? sdpParameter)
		{
			// One local reference is created here and released in the finally block below.
			IntPtr native_sdpParameter = JNIEnv.NewString (sdpParameter);
			var __args = stackalloc JniArgumentValue [2];
			__args [0] = new JniArgumentValue (enum_audiocodec);
			__args [1] = new JniArgumentValue (native_sdpParameter);
			try {
				// The int codec value goes in slot 0 and the string reference in slot 1, the order
				// given by (ILjava/lang/String;)I.
				return _members.InstanceMethods.InvokeVirtualInt32Method ("setAudioCodecParameter.(ILjava/lang/String;)I", this, __args);
			} finally {
				// Released in finally so the reference is freed even when the Java call throws.
				JNIEnv.DeleteLocalRef (native_sdpParameter);
			}
		}
	}
}
