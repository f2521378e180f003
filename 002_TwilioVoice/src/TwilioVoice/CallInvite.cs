/*
 * Wraps call-invite notifications as .NET event arguments: one class carries an incoming
 * CallInvite, the other a CancelledCallInvite together with the CallException that came with it.
 * Both set their values once in the constructor and expose them only through read-only properties.
 */
using System;

using Android.App;
using Android.Content;
using Android.Media;
using Android.OS;
using Android.Runtime;
using Android.Telephony;
using Android.Util;
using Android.Views;
using Android.Widget;
using Java.Interop;
using Java.Util;

namespace TwilioVoice
{
	public class CallInviteEventArgs : EventArgs
    {
		CallInvite callInvite;
        public CallInviteEventArgs(CallInvite callInvite)
        {
			this.callInvite = callInvite;
        }

		public CallInvite CallInvite { get{ return callInvite; } }
    }

	public class CancelledCallInviteEventArgs : EventArgs
	{
		CancelledCallInvite cancelledCallInvite;
		CallException callException;
		/// <summary>
		/// Both values are stored exactly as passed, with no null check, so a null exception
		/// argument simply reads back as null.
		/// </summary>
		public CancelledCallInviteEventArgs(CancelledCallInvite cancelledCallInvite, CallException callException)
		{
			this.cancelledCallInvite = cancelledCallInvite;
			this.callException = callException;
		}

		public CancelledCallInvite CancelledCallInvite { get { return cancelledCallInvite; } }
		public CallException CallException { get { return callException; } }
	}
}
