/*
 * Exposes a set of Java SDK setter, recording and playback-stop methods to managed code through
 * JNI, with three members for each Java method. The public virtual method packs its arguments into
 * a stack array of JniArgumentValue and invokes the Java method through _members, keyed by name
 * plus JNI signature. The static n_ method is the entry point for calls coming from Java: it
 * resolves the managed peer and forwards to that virtual method, so a managed override runs. The
 * Get…Handler method builds the delegate around the n_ method on first use, caches it in a cb_
 * field, and hands it to the runtime named in each Register attribute. String arguments become
 * Java local references that each method deletes in a finally block.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Valterel
{
	public partial class ValteRelSdk
	{
		/// <summary>
		/// Register links the Java name setRtcpPortRange and its JNI signature (IIII)I, four ints
		/// in and one int out, to the handler getter named as the third argument. The four ports
		/// keep the order audio minimum, audio maximum, video minimum, video maximum, and the int
		/// result is returned as Java gives it, unchecked here.
		/// </summary>
		[Register("setRtcpPortRange", "(IIII)I", "GetSetRtcpPortRange_IIIIHandler")]
		public virtual unsafe int SetRtcpPortRange(int minimumRtcpAudioPort, int maximumRtcpAudioPort, int minimumRtcpVideoPort, int maximumRtcpVideoPort)
		{
			// stackalloc keeps the four argument slots on the stack, so there is no heap
			// allocation; the memory stays valid until this method returns, which covers the
			// invoke call below.
			JniArgumentValue* __args = stackalloc JniArgumentValue[4];
			__args[0] = new JniArgumentValue(minimumRtcpAudioPort);
			__args[1] = new JniArgumentValue(maximumRtcpAudioPort);
			__args[2] = new JniArgumentValue(minimumRtcpVideoPort);
			__args[3] = new JniArgumentValue(maximumRtcpVideoPort);
			// The member key is the Java name and the JNI signature joined by a dot, and it must
			// match the Java declaration exactly or the method lookup fails.
			return _members.InstanceMethods.InvokeVirtualInt32Method("setRtcpPortRange.(IIII)I", this, __args);
		}

		/// <summary>
		/// When cb_setRtpCallback_Z is null, a delegate wrapping n_SetRtpCallback_Z is built and
		/// stored there, so later requests return the same instance instead of building a new one.
		/// </summary>
		private static Delegate GetSetRtpCallback_ZHandler()
		{
			if (cb_setRtpCallback_Z == null)
			{
				// The delegate type name spells out the native shape: PP are the two pointers
				// (environment, this), Z is one boolean, and _V means a void result, matching
				// n_SetRtpCallback_Z exactly.
				cb_setRtpCallback_Z = JNINativeWrapper.CreateDelegate((Delegate)new _JniMarshal_PPZ_V(n_SetRtpCallback_Z));
			}
			return cb_setRtpCallback_Z;
		}

		/// <summary>
		/// GetObject maps the raw Java handle to its managed ValteRelSdk peer; DoNotTransfer leaves
		/// the handle owned by the JNI caller, so nothing here releases it.
		/// </summary>
		private static void n_SetRtpCallback_Z(IntPtr jnienv, IntPtr native__this, bool enable)
		{
			Java.Lang.Object.GetObject<ValteRelSdk>(jnienv, native__this, JniHandleOwnership.DoNotTransfer).SetRtpCallback(enable);
		}

		[Register("setRtpCallback", "(Z)V", "GetSetRtpCallback_ZHandler")]
		public virtual unsafe void SetRtpCallback(bool enable)
		{
			// One slot, holding the boolean, matches the single Z in the (Z)V signature.
			JniArgumentValue* __args = stackalloc JniArgumentValue[1];
			__args[0] = new JniArgumentValue(enable);
			// Void variant of the invoke: Java returns nothing, so neither does this method.
			_members.InstanceMethods.InvokeVirtualVoidMethod("setRtpCallback.(Z)V", this, __args);
		}

		private static Delegate GetSetRtpKeepAlive_ZIIHandler()
		{
			if (cb_setRtpKeepAlive_ZII == null)
			{
				// _JniMarshal_PPZII_I takes a boolean and two ints after the two pointers and
				// returns an int, the same shape as (ZII)I.
				cb_setRtpKeepAlive_ZII = JNINativeWrapper.CreateDelegate((Delegate)new _JniMarshal_PPZII_I(n_SetRtpKeepAlive_ZII));
			}
			return cb_setRtpKeepAlive_ZII;
		}

		private static int n_SetRtpKeepAlive_ZII(IntPtr jnienv, IntPtr native__this, bool state, int keepAlivePayloadType, int deltaTransmitTimeMS)
		{
			// Arguments are forwarded in Java order: state, payload type, then delta time; the
			// values pass through unchanged.
			return Java.Lang.Object.GetObject<ValteRelSdk>(jnienv, native__this, JniHandleOwnership.DoNotTransfer).SetRtpKeepAlive(state, keepAlivePayloadType, deltaTransmitTimeMS);
		}

		[Register("setRtpKeepAlive", "(ZII)I", "GetSetRtpKeepAlive_ZIIHandler")]
		public virtual unsafe int SetRtpKeepAlive(bool state, int keepAlivePayloadType, int deltaTransmitTimeMS)
		{
			JniArgumentValue* __args = stackalloc JniArgumentValue[3];
			__args[0] = new JniArgumentValue(state);
			__args[1] = new JniArgumentValue(keepAlivePayloadType);
			__args[2] = new JniArgumentValue(deltaTransmitTimeMS);
			return _members.InstanceMethods.InvokeVirtualInt32Method("setRtpKeepAlive.(ZII)I", this, __args);
		}

		private static Delegate GetSetRtpPortRange_IIIIHandler()
		{
			if (cb_setRtpPortRange_IIII == null)
			{
				// The same delegate shape serves any four-int-to-int method; only the wrapped n_
				// method differs.
				cb_setRtpPortRange_IIII = JNINativeWrapper.CreateDelegate((Delegate)new _JniMarshal_PPIIII_I(n_SetRtpPortRange_IIII));
			}
			return cb_setRtpPortRange_IIII;
		}

		private static int n_SetRtpPortRange_IIII(IntPtr jnienv, IntPtr native__this, int minimumRtpAudioPort, int maximumRtpAudioPort, int minimumRtpVideoPort, int maximumRtpVideoPort)
		{
			// Each of the four port bounds is passed straight through, with no range or ordering
			// check on this side.
			return Java.Lang.Object.GetObject<ValteRelSdk>(jnienv, native__this, JniHandleOwnership.DoNotTransfer).SetRtpPortRange(minimumRtpAudioPort, maximumRtpAudioPort, minimumRtpVideoPort, maximumRtpVideoPort);
		}

		[Register("setRtpPortRange", "(IIII)I", "GetSetRtpPortRange_IIIIHandler")]
		public virtual unsafe int SetRtpPortRange(int minimumRtpAudioPort, int maximumRtpAudioPort, int minimumRtpVideoPort, int maximumRtpVideoPort)
		{
			// Slot order must match the signature: a swap here would silently exchange audio and
			// video bounds, since every slot has the same int type.
			JniArgumentValue* __args = stackalloc JniArgumentValue[4];
			__args[0] = new JniArgumentValue(minimumRtpAudioPort);
			__args[1] = new JniArgumentValue(maximumRtpAudioPort);
			__args[2] = new JniArgumentValue(minimumRtpVideoPort);
			__args[3] = new JniArgumentValue(maximumRtpVideoPort);
			return _members.InstanceMethods.InvokeVirtualInt32Method("setRtpPortRange.(IIII)I", this, __args);
		}

		private static Delegate GetSetSrtpPolicy_IHandler()
		{
			if (cb_setSrtpPolicy_I == null)
			{
				// _JniMarshal_PPI_V is one int in and no result, which is why n_SetSrtpPolicy_I
				// returns void.
				cb_setSrtpPolicy_I = JNINativeWrapper.CreateDelegate((Delegate)new _JniMarshal_PPI_V(n_SetSrtpPolicy_I));
			}
			return cb_setSrtpPolicy_I;
		}

		private static void n_SetSrtpPolicy_I(IntPtr jnienv, IntPtr native__this, int enum_srtppolicy)
		{
			// enum_srtppolicy crosses as a plain int; which values are accepted is decided on the
			// Java side, and nothing is validated here.
			Java.Lang.Object.GetObject<ValteRelSdk>(jnienv, native__this, JniHandleOwnership.DoNotTransfer).SetSrtpPolicy(enum_srtppolicy);
		}

		[Register("setSrtpPolicy", "(I)V", "GetSetSrtpPolicy_IHandler")]
		public virtual unsafe void SetSrtpPolicy(int enum_srtppolicy)
		{
			JniArgumentValue* __args = stackalloc JniArgumentValue[1];
			// The int goes into the only slot; a bad policy value produces no managed-side error
			// from this code.
			__args[0] = new JniArgumentValue(enum_srtppolicy);
			_members.InstanceMethods.InvokeVirtualVoidMethod("setSrtpPolicy.(I)V", this, __args);
		}

		/// <summary>
		/// The cache field and getter names encode the full setUser signature, which keeps them
		/// distinct from any other setUser overload.
		/// </summary>
		private static Delegate GetSetUser_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_ILjava_lang_String_ILjava_lang_String_IHandler()
		{
			if (cb_setUser_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_ILjava_lang_String_ILjava_lang_String_I == null)
			{
				cb_setUser_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_ILjava_lang_String_ILjava_lang_String_I = JNINativeWrapper.CreateDelegate((Delegate)new _JniMarshal_PPLLLLLLILILI_I(n_SetUser_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_ILjava_lang_String_ILjava_lang_String_I));
			}
			return cb_setUser_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_ILjava_lang_String_ILjava_lang_String_I;
		}

		private static int n_SetUser_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_ILjava_lang_String_ILjava_lang_String_I(IntPtr jnienv, IntPtr native__this, IntPtr native_userName, IntPtr native_displayName, IntPtr native_authName, IntPtr native_password, IntPtr native_userDomain, IntPtr native_SIPServer, int SIPServerPort, IntPtr native_STUNServer, int STUNServerPort, IntPtr native_outboundServer, int outboundServerPort)
		{
			// The managed peer is resolved first; the eight string handles are then copied one by
			// one into managed strings.
			ValteRelSdk __this = Java.Lang.Object.GetObject<ValteRelSdk>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// GetString with DoNotTransfer copies the Java string's contents and leaves the local
			// reference owned by the caller, so no delete is needed on this path.
			string userName = JNIEnv.GetString(native_userName, JniHandleOwnership.DoNotTransfer);
			string displayName = JNIEnv.GetString(native_displayName, JniHandleOwnership.DoNotTransfer);
			string authName = JNIEnv.GetString(native_authName, JniHandleOwnership.DoNotTransfer);
			string password = JNIEnv.GetString(native_password, JniHandleOwnership.DoNotTransfer);
			string userDomain = JNIEnv.GetString(native_userDomain, JniHandleOwnership.DoNotTransfer);
			string SIPServer = JNIEnv.GetString(native_SIPServer, JniHandleOwnership.DoNotTransfer);
			string STUNServer = JNIEnv.GetString(native_STUNServer, JniHandleOwnership.DoNotTransfer);
			string outboundServer = JNIEnv.GetString(native_outboundServer, JniHandleOwnership.DoNotTransfer);
			// Ports stay interleaved with their hosts exactly as Java passed them: SIP server then
			// port, STUN server then port, outbound server then port.
			return __this.SetUser(userName, displayName, authName, password, userDomain, SIPServer, SIPServerPort, STUNServer, STUNServerPort, outboundServer, outboundServerPort);
		}

		[Register("setUser", "(Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;ILjava/lang/String;ILjava/lang/String;I)I", "GetSetUser_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_ILjava_lang_String_ILjava_lang_String_IHandler")]
		public virtual unsafe int SetUser(string userName, string displayName, string authName, string password, string userDomain, string SIPServer, int SIPServerPort, string STUNServer, int STUNServerPort, string outboundServer, int outboundServerPort)
		{
			// Each NewString creates a Java string local reference; eight are alive at once until
			// the finally block below releases them.
			IntPtr native_userName = JNIEnv.NewString(userName);
			IntPtr native_displayName = JNIEnv.NewString(displayName);
			IntPtr native_authName = JNIEnv.NewString(authName);
			IntPtr native_password = JNIEnv.NewString(password);
			IntPtr native_userDomain = JNIEnv.NewString(userDomain);
			IntPtr native_SIPServer = JNIEnv.NewString(SIPServer);
			IntPtr native_STUNServer = JNIEnv.NewString(STUNServer);
			IntPtr native_outboundServer = JNIEnv.NewString(outboundServer);
			try
			{
				// Eleven slots: indices 0 to 5 hold the six string references, 6 the SIP port, 7
				// the STUN server, 8 its port, 9 the outbound server and 10 its port. Misplacing
				// one would hand Java an int where it expects an object reference.
				JniArgumentValue* __args = stackalloc JniArgumentValue[11];
				__args[0] = new JniArgumentValue(native_userName);
				__args[1] = new JniArgumentValue(native_displayName);
				__args[2] = new JniArgumentValue(native_authName);
				__args[3] = new JniArgumentValue(native_password);
				__args[4] = new JniArgumentValue(native_userDomain);
				__args[5] = new JniArgumentValue(native_SIPServer);
				__args[6] = new JniArgumentValue(SIPServerPort);
				__args[7] = new JniArgumentValue(native_STUNServer);
				__args[8] = new JniArgumentValue(STUNServerPort);
				__args[9] = new JniArgumentValue(native_outboundServer);
				__args[10] = new JniArgumentValue(outboundServerPort);
				// The result is returned from inside the try, so the finally block runs after Java
				// has finished with the strings, and also when the call throws.
				return _members.InstanceMethods.InvokeVirtualInt32Method("setUser.(Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;ILjava/lang/String;ILjava/lang/String;I)I", this, __args);
			}
			finally
			{
				// Deleting every local reference keeps repeated calls from filling the JNI local
				// reference table; each reference created above is deleted exactly once.
				JNIEnv.DeleteLocalRef(native_userName);
				JNIEnv.DeleteLocalRef(native_displayName);
				JNIEnv.DeleteLocalRef(native_authName);
				JNIEnv.DeleteLocalRef(native_password);
				JNIEnv.DeleteLocalRef(native_userDomain);
				JNIEnv.DeleteLocalRef(native_SIPServer);
				JNIEnv.DeleteLocalRef(native_STUNServer);
				JNIEnv.DeleteLocalRef(native_outboundServer);
			}
		}

		private static Delegate GetSetVideoBitrate_JIHandler()
		{
			if (cb_setVideoBitrate_JI == null)
			{
				// _JniMarshal_PPJI_I takes a long and an int; J is the JNI code for a 64-bit long,
				// which carries sessionId.
				cb_setVideoBitrate_JI = JNINativeWrapper.CreateDelegate((Delegate)new _JniMarshal_PPJI_I(n_SetVideoBitrate_JI));
			}
			return cb_setVideoBitrate_JI;
		}

		private static int n_SetVideoBitrate_JI(IntPtr jnienv, IntPtr native__this, long sessionId, int bitrateKbps)
		{
			// sessionId stays a long end to end, so no truncation happens on either side.
			return Java.Lang.Object.GetObject<ValteRelSdk>(jnienv, native__this, JniHandleOwnership.DoNotTransfer).SetVideoBitrate(sessionId, bitrateKbps);
		}

		[Register("setVideoBitrate", "(JI)I", "GetSetVideoBitrate_JIHandler")]
		public virtual unsafe int SetVideoBitrate(long sessionId, int bitrateKbps)
		{
			// The long and int constructors of JniArgumentValue fill the slot with the matching
			// JNI type, so the overload chosen by the argument's C# type must agree with the
			// signature (JI)I.
			JniArgumentValue* __args = stackalloc JniArgumentValue[2];
			__args[0] = new JniArgumentValue(sessionId);
			__args[1] = new JniArgumentValue(bitrateKbps);
			return _members.InstanceMethods.InvokeVirtualInt32Method("setVideoBitrate.(JI)I", this, __args);
		}

		private static Delegate GetSetVideoCodecParameter_ILjava_lang_String_Handler()
		{
			if (cb_setVideoCodecParameter_ILjava_lang_String_ == null)
			{
				// _JniMarshal_PPIL_I is one int and one object reference in, int out.
				cb_setVideoCodecParameter_ILjava_lang_String_ = JNINativeWrapper.CreateDelegate((Delegate)new _JniMarshal_PPIL_I(n_SetVideoCodecParameter_ILjava_lang_String_));
			}
			return cb_setVideoCodecParameter_ILjava_lang_String_;
		}

		private static int n_SetVideoCodecParameter_ILjava_lang_String_(IntPtr jnienv, IntPtr native__this, int enum_videocodec, IntPtr native_sdpParameter)
		{
			ValteRelSdk __this = Java.Lang.Object.GetObject<ValteRelSdk>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Only sdpParameter needs conversion; enum_videocodec is already a plain int.
			string sdpParameter = JNIEnv.GetString(native_sdpParameter, JniHandleOwnership.DoNotTransfer);
			return __this.SetVideoCodecParameter(enum_videocodec, sdpParameter);
		}

		[Register("setVideoCodecParameter", "(ILjava/lang/String;)I", "GetSetVideoCodecParameter_ILjava_lang_String_Handler")]
		public virtual unsafe int SetVideoCodecParameter(int enum_videocodec, string sdpParameter)
		{
			// The string's local reference is taken before the try, and the try's finally is its
			// only release point.
			IntPtr native_sdpParameter = JNIEnv.NewString(sdpParameter);
			try
			{
				JniArgumentValue* __args = stackalloc JniArgumentValue[2];
				__args[0] = new JniArgumentValue(enum_videocodec);
				__args[1] = new JniArgumentValue(native_sdpParameter);
				return _members.InstanceMethods.InvokeVirtualInt32Method("setVideoCodecParameter.(ILjava/lang/String;)I", this, __args);
			}
			finally
			{
				// Released after the invoke returns, whether it returned normally or threw.
				JNIEnv.DeleteLocalRef(native_sdpParameter);
			}
		}

		private static Delegate GetSetVideoCodecPayloadType_IIHandler()
		{
			if (cb_setVideoCodecPayloadType_II == null)
			{
				// _JniMarshal_PPII_I, two ints in and an int out, is the same delegate shape used
				// for SetVideoResolution below.
				cb_setVideoCodecPayloadType_II = JNINativeWrapper.CreateDelegate((Delegate)new _JniMarshal_PPII_I(n_SetVideoCodecPayloadType_II));
			}
			return cb_setVideoCodecPayloadType_II;
		}

		private static int n_SetVideoCodecPayloadType_II(IntPtr jnienv, IntPtr native__this, int enum_videocodec, int payloadType)
		{
			// Codec and payload type are forwarded in that order, both as raw ints.
			return Java.Lang.Object.GetObject<ValteRelSdk>(jnienv, native__this, JniHandleOwnership.DoNotTransfer).SetVideoCodecPayloadType(enum_videocodec, payloadType);
		}

		[Register("setVideoCodecPayloadType", "(II)I", "GetSetVideoCodecPayloadType_IIHandler")]
		public virtual unsafe int SetVideoCodecPayloadType(int enum_videocodec, int payloadType)
		{
			JniArgumentValue* __args = stackalloc JniArgumentValue[2];
			__args[0] = new JniArgumentValue(enum_videocodec);
			__args[1] = new JniArgumentValue(payloadType);
			// The int Java returns is handed back as is, so any status code meaning is defined on
			// the Java side.
			return _members.InstanceMethods.InvokeVirtualInt32Method("setVideoCodecPayloadType.(II)I", this, __args);
		}

		private static Delegate GetSetVideoDeviceId_IHandler()
		{
			if (cb_setVideoDeviceId_I == null)
			{
				// One int in and an int out: _JniMarshal_PPI_I, unlike the void-returning
				// _JniMarshal_PPI_V used for setSrtpPolicy.
				cb_setVideoDeviceId_I = JNINativeWrapper.CreateDelegate((Delegate)new _JniMarshal_PPI_I(n_SetVideoDeviceId_I));
			}
			return cb_setVideoDeviceId_I;
		}

		private static int n_SetVideoDeviceId_I(IntPtr jnienv, IntPtr native__this, int deviceId)
		{
			// deviceId passes unchanged; no device lookup happens here.
			return Java.Lang.Object.GetObject<ValteRelSdk>(jnienv, native__this, JniHandleOwnership.DoNotTransfer).SetVideoDeviceId(deviceId);
		}

		[Register("setVideoDeviceId", "(I)I", "GetSetVideoDeviceId_IHandler")]
		public virtual unsafe int SetVideoDeviceId(int deviceId)
		{
			JniArgumentValue* __args = stackalloc JniArgumentValue[1];
			__args[0] = new JniArgumentValue(deviceId);
			return _members.InstanceMethods.InvokeVirtualInt32Method("setVideoDeviceId.(I)I", this, __args);
		}

		private static Delegate GetSetVideoFrameRate_JIHandler()
		{
			if (cb_setVideoFrameRate_JI == null)
			{
				// The frame-rate handler reuses the delegate type of the bitrate handler because
				// both are (JI)I; delegate types are shared by shape, not by method.
				cb_setVideoFrameRate_JI = JNINativeWrapper.CreateDelegate((Delegate)new _JniMarshal_PPJI_I(n_SetVideoFrameRate_JI));
			}
			return cb_setVideoFrameRate_JI;
		}

		private static int n_SetVideoFrameRate_JI(IntPtr jnienv, IntPtr native__this, long sessionId, int frameRate)
		{
			// frameRate is forwarded alongside the 64-bit session id without conversion.
			return Java.Lang.Object.GetObject<ValteRelSdk>(jnienv, native__this, JniHandleOwnership.DoNotTransfer).SetVideoFrameRate(sessionId, frameRate);
		}

		[Register("setVideoFrameRate", "(JI)I", "GetSetVideoFrameRate_JIHandler")]
		public virtual unsafe int SetVideoFrameRate(long sessionId, int frameRate)
		{
			JniArgumentValue* __args = stackalloc JniArgumentValue[2];
			__args[0] = new JniArgumentValue(sessionId);
			__args[1] = new JniArgumentValue(frameRate);
			return _members.InstanceMethods.InvokeVirtualInt32Method("setVideoFrameRate.(JI)I", this, __args);
		}

		private static Delegate GetSetVideoMTU_IHandler()
		{
			if (cb_setVideoMTU_I == null)
			{
				// MTU uses the single-int _JniMarshal_PPI_I shape.
				cb_setVideoMTU_I = JNINativeWrapper.CreateDelegate((Delegate)new _JniMarshal_PPI_I(n_SetVideoMTU_I));
			}
			return cb_setVideoMTU_I;
		}

		private static int n_SetVideoMTU_I(IntPtr jnienv, IntPtr native__this, int mtu)
		{
			return Java.Lang.Object.GetObject<ValteRelSdk>(jnienv, native__this, JniHandleOwnership.DoNotTransfer).SetVideoMTU(mtu);
		}

		[Register("setVideoMTU", "(I)I", "GetSetVideoMTU_IHandler")]
		public virtual unsafe int SetVideoMTU(int mtu)
		{
			// mtu goes into the only slot as given, including zero or negative values.
			JniArgumentValue* __args = stackalloc JniArgumentValue[1];
			__args[0] = new JniArgumentValue(mtu);
			return _members.InstanceMethods.InvokeVirtualInt32Method("setVideoMTU.(I)I", this, __args);
		}

		private static Delegate GetSetVideoNackStatus_ZHandler()
		{
			if (cb_setVideoNackStatus_Z == null)
			{
				// setVideoNackStatus returns int, (Z)I, so it needs _JniMarshal_PPZ_I rather than
				// the void _JniMarshal_PPZ_V used by setRtpCallback.
				cb_setVideoNackStatus_Z = JNINativeWrapper.CreateDelegate((Delegate)new _JniMarshal_PPZ_I(n_SetVideoNackStatus_Z));
			}
			return cb_setVideoNackStatus_Z;
		}

		private static int n_SetVideoNackStatus_Z(IntPtr jnienv, IntPtr native__this, bool state)
		{
			return Java.Lang.Object.GetObject<ValteRelSdk>(jnienv, native__this, JniHandleOwnership.DoNotTransfer).SetVideoNackStatus(state);
		}

		[Register("setVideoNackStatus", "(Z)I", "GetSetVideoNackStatus_ZHandler")]
		public virtual unsafe int SetVideoNackStatus(bool state)
		{
			// JniArgumentValue(bool) fills the slot as a JNI boolean, matching Z.
			JniArgumentValue* __args = stackalloc JniArgumentValue[1];
			__args[0] = new JniArgumentValue(state);
			return _members.InstanceMethods.InvokeVirtualInt32Method("setVideoNackStatus.(Z)I", this, __args);
		}

		private static Delegate GetSetVideoResolution_IIHandler()
		{
			if (cb_setVideoResolution_II == null)
			{
				// Resolution shares the two-int delegate shape with the payload type setter.
				cb_setVideoResolution_II = JNINativeWrapper.CreateDelegate((Delegate)new _JniMarshal_PPII_I(n_SetVideoResolution_II));
			}
			return cb_setVideoResolution_II;
		}

		private static int n_SetVideoResolution_II(IntPtr jnienv, IntPtr native__this, int width, int height)
		{
			return Java.Lang.Object.GetObject<ValteRelSdk>(jnienv, native__this, JniHandleOwnership.DoNotTransfer).SetVideoResolution(width, height);
		}

		[Register("setVideoResolution", "(II)I", "GetSetVideoResolution_IIHandler")]
		public virtual unsafe int SetVideoResolution(int width, int height)
		{
			// Width goes in slot 0 and height in slot 1; swapping them would not be caught,
			// because both are ints.
			JniArgumentValue* __args = stackalloc JniArgumentValue[2];
			__args[0] = new JniArgumentValue(width);
			__args[1] = new JniArgumentValue(height);
			return _members.InstanceMethods.InvokeVirtualInt32Method("setVideoResolution.(II)I", this, __args);
		}

		private static Delegate GetSetVideoRtcpBandwidth_JIIIHandler()
		{
			if (cb_setVideoRtcpBandwidth_JIII == null)
			{
				// _JniMarshal_PPJIII_I takes a long and three ints, matching (JIII)I.
				cb_setVideoRtcpBandwidth_JIII = JNINativeWrapper.CreateDelegate((Delegate)new _JniMarshal_PPJIII_I(n_SetVideoRtcpBandwidth_JIII));
			}
			return cb_setVideoRtcpBandwidth_JIII;
		}

		private static int n_SetVideoRtcpBandwidth_JIII(IntPtr jnienv, IntPtr native__this, long sessionId, int BitsRR, int BitsRS, int KBitsAS)
		{
			// The three bandwidth values keep Java order BitsRR, BitsRS, KBitsAS and are passed
			// unscaled.
			return Java.Lang.Object.GetObject<ValteRelSdk>(jnienv, native__this, JniHandleOwnership.DoNotTransfer).SetVideoRtcpBandwidth(sessionId, BitsRR, BitsRS, KBitsAS);
		}

		[Register("setVideoRtcpBandwidth", "(JIII)I", "GetSetVideoRtcpBandwidth_JIIIHandler")]
		public virtual unsafe int SetVideoRtcpBandwidth(long sessionId, int BitsRR, int BitsRS, int KBitsAS)
		{
			// Four slots: sessionId as a long at index 0, then the three ints.
			JniArgumentValue* __args = stackalloc JniArgumentValue[4];
			__args[0] = new JniArgumentValue(sessionId);
			__args[1] = new JniArgumentValue(BitsRR);
			__args[2] = new JniArgumentValue(BitsRS);
			__args[3] = new JniArgumentValue(KBitsAS);
			return _members.InstanceMethods.InvokeVirtualInt32Method("setVideoRtcpBandwidth.(JIII)I", this, __args);
		}

		private static Delegate GetStartRecord_JLjava_lang_String_Ljava_lang_String_ZIIIIHandler()
		{
			if (cb_startRecord_JLjava_lang_String_Ljava_lang_String_ZIIII == null)
			{
				// _JniMarshal_PPJLLZIIII_I reads as a long, two object references, a boolean and
				// four ints, returning an int.
				cb_startRecord_JLjava_lang_String_Ljava_lang_String_ZIIII = JNINativeWrapper.CreateDelegate((Delegate)new _JniMarshal_PPJLLZIIII_I(n_StartRecord_JLjava_lang_String_Ljava_lang_String_ZIIII));
			}
			return cb_startRecord_JLjava_lang_String_Ljava_lang_String_ZIIII;
		}

		private static int n_StartRecord_JLjava_lang_String_Ljava_lang_String_ZIIII(IntPtr jnienv, IntPtr native__this, long sessionId, IntPtr native_recordFilePath, IntPtr native_recordFileName, bool appendTimeStamp, int enum_audioFileFormat, int enum_audioRecordMode, int enum_videocodec, int enum_videoRecordMode)
		{
			ValteRelSdk __this = Java.Lang.Object.GetObject<ValteRelSdk>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Path and name are the only handles to convert; the flag and four enum ints arrive as
			// plain values.
			string recordFilePath = JNIEnv.GetString(native_recordFilePath, JniHandleOwnership.DoNotTransfer);
			string recordFileName = JNIEnv.GetString(native_recordFileName, JniHandleOwnership.DoNotTransfer);
			return __this.StartRecord(sessionId, recordFilePath, recordFileName, appendTimeStamp, enum_audioFileFormat, enum_audioRecordMode, enum_videocodec, enum_videoRecordMode);
		}

		[Register("startRecord", "(JLjava/lang/String;Ljava/lang/String;ZIIII)I", "GetStartRecord_JLjava_lang_String_Ljava_lang_String_ZIIIIHandler")]
		public virtual unsafe int StartRecord(long sessionId, string recordFilePath, string recordFileName, bool appendTimeStamp, int enum_audioFileFormat, int enum_audioRecordMode, int enum_videocodec, int enum_videoRecordMode)
		{
			// Two local references are created, one for the path and one for the file name, and
			// both are released together in the finally block.
			IntPtr native_recordFilePath = JNIEnv.NewString(recordFilePath);
			IntPtr native_recordFileName = JNIEnv.NewString(recordFileName);
			try
			{
				// Eight slots in signature order: session id, path, name, timestamp flag, then
				// audio file format, audio record mode, video codec and video record mode.
				JniArgumentValue* __args = stackalloc JniArgumentValue[8];
				__args[0] = new JniArgumentValue(sessionId);
				__args[1] = new JniArgumentValue(native_recordFilePath);
				__args[2] = new JniArgumentValue(native_recordFileName);
				__args[3] = new JniArgumentValue(appendTimeStamp);
				__args[4] = new JniArgumentValue(enum_audioFileFormat);
				__args[5] = new JniArgumentValue(enum_audioRecordMode);
				__args[6] = new JniArgumentValue(enum_videocodec);
				__args[7] = new JniArgumentValue(enum_videoRecordMode);
				return _members.InstanceMethods.InvokeVirtualInt32Method("startRecord.(JLjava/lang/String;Ljava/lang/String;ZIIII)I", this, __args);
			}
			finally
			{
				// Both deletes run even if startRecord throws on the Java side.
				JNIEnv.DeleteLocalRef(native_recordFilePath);
				JNIEnv.DeleteLocalRef(native_recordFileName);
			}
		}

		private static Delegate GetStopPlayAudioFileToRemote_JHandler()
		{
			if (cb_stopPlayAudioFileToRemote_J == null)
			{
				// The stop-playback methods each take only a session id, so they share the
				// _JniMarshal_PPJ_I shape.
				cb_stopPlayAudioFileToRemote_J = JNINativeWrapper.CreateDelegate((Delegate)new _JniMarshal_PPJ_I(n_StopPlayAudioFileToRemote_J));
			}
			return cb_stopPlayAudioFileToRemote_J;
		}

		private static int n_StopPlayAudioFileToRemote_J(IntPtr jnienv, IntPtr native__this, long sessionId)
		{
			// Forwards the session id to the virtual method, so an override sees the same value
			// Java passed.
			return Java.Lang.Object.GetObject<ValteRelSdk>(jnienv, native__this, JniHandleOwnership.DoNotTransfer).StopPlayAudioFileToRemote(sessionId);
		}

		[Register("stopPlayAudioFileToRemote", "(J)I", "GetStopPlayAudioFileToRemote_JHandler")]
		public virtual unsafe int StopPlayAudioFileToRemote(long sessionId)
		{
			JniArgumentValue* __args = stackalloc JniArgumentValue[1];
			__args[0] = new JniArgumentValue(sessionId);
			return _members.InstanceMethods.InvokeVirtualInt32Method("stopPlayAudioFileToRemote.(J)I", this, __args);
		}

		private static Delegate GetStopPlayAudioFileToRemoteAsBackground_JHandler()
		{
			if (cb_stopPlayAudioFileToRemoteAsBackground_J == null)
			{
				// Same lazy build as the foreground stop handler, but stored in its own cb_ field
				// so each Java method keeps a separate delegate.
				cb_stopPlayAudioFileToRemoteAsBackground_J = JNINativeWrapper.CreateDelegate((Delegate)new _JniMarshal_PPJ_I(n_StopPlayAudioFileToRemoteAsBackground_J));
			}
			return cb_stopPlayAudioFileToRemoteAsBackground_J;
		}

		private static int n_StopPlayAudioFileToRemoteAsBackground_J(IntPtr jnienv, IntPtr native__this, long sessionId)
		{
			// Forwards unchanged to the background variant.
			return Java.Lang.Object.GetObject<ValteRelSdk>(jnienv, native__this, JniHandleOwnership.DoNotTransfer).StopPlayAudioFileToRemoteAsBackground(sessionId);
		}

		[Register("stopPlayAudioFileToRemoteAsBackground", "(J)I", "GetStopPlayAudioFileToRemoteAsBackground_JHandler")]
		public virtual unsafe int StopPlayAudioFileToRemoteAsBackground(long sessionId)
		{
			JniArgumentValue* __args = stackalloc JniArgumentValue[1];
			__args[0] = new JniArgumentValue(sessionId);
			// Identical argument packing to stopPlayAudioFileToRemote; only the Java method key
			// differs.
			return _members.InstanceMethods.InvokeVirtualInt32Method("stopPlayAudioFileToRemoteAsBackground.(J)I", this, __args);
		}

		/// <summary>
		/// Built the same way as the other stop handlers, wrapping n_StopPlayVideoFileToRemote_J in
		/// a _JniMarshal_PPJ_I delegate cached in cb_stopPlayVideoFileToRemote_J.
		/// </summary>
		private static Delegate GetStopPlayVideoFileToRemote_JHandler()
		{
			if (cb_stopPlayVideoFileToRemote_J == null)
			{
				cb_stopPlayVideoFileToRemote_J = JNINativeWrapper.CreateDelegate((Delegate)new _JniMarshal_PPJ_I(n_StopPlayVideoFileToRemote_J));
			}
			return cb_stopPlayVideoFileToRemote_J;
		}
	}
}
