/*
 * Event contract for a Twilio voice client. It defines 21 delegate types, each backing exactly one
 * event on ITwilioEvents. They cover registration and unregistration results, call progress from
 * ringing to disconnect, quality warnings, incoming and cancelled call invites, and a group of
 * lifecycle notifications.
 */
using System;

namespace CalbeVio.Interfaces.Twilio
{
    public delegate void dlgDispose();
    public delegate void dlgDisposeUnlessReferenced();
    public delegate void dlgDisposed();
    public delegate void dlgFinalized();
    public delegate void dlgSetJniIdentityHashCode();
    public delegate void dlgSetJniManagedPeerState();
    public delegate void dlgSetPeerReference();
    public delegate void dlgUnregisterFromRuntime();
    public delegate void dlgonCallInvite();
    public delegate void dlgonCallQualityWarningsChanged();
    public delegate void dlgonCancelledCallInvite();
    /// <summary>
    /// Only four delegates carry data: a connect failure passes an error string, a connection
    /// passes caller and callee, a disconnect passes a call SID and an error, and ringing passes
    /// the call SID. Every other delegate takes no arguments.
    /// </summary>
    public delegate void dlgonConnectFailure(String error);
    public delegate void dlgonConnected(String caller, String callee);
    public delegate void dlgonDisconnected(String callSID, String error);
    public delegate void dlgonReconnected();
    public delegate void dlgonReconnecting();
    public delegate void dlgonRegisterFailure();
    public delegate void dlgonRegisterSuccess();
    public delegate void dlgonRinging(String callSID);
    public delegate void dlgonUnRegisterFailure();
    public delegate void dlgonUnRegisterSuccess();

    public interface ITwilioEvents
    {
        event dlgonRegisterSuccess eonRegisterSuccess;
        event dlgonRegisterFailure eonRegisterFailure;
        event dlgonUnRegisterSuccess eonUnRegisterSuccess;
        event dlgonUnRegisterFailure eonUnRegisterFailure;
        event dlgonRinging eonRinging;
        event dlgonConnectFailure eonConnectFailure;
        event dlgonConnected eonConnected;
        event dlgonReconnecting eonReconnecting;
        event dlgonReconnected eonReconnected;
        event dlgonDisconnected eonDisconnected;
        event dlgonCallQualityWarningsChanged eonCallQualityWarningsChanged;

        /// <summary>
        /// These handlers take no arguments, so subscribers learn only that the named step
        /// happened.
        /// </summary>
        event dlgDispose eDispose;
        event dlgDisposed eDisposed;
        event dlgDisposeUnlessReferenced eDisposeUnlessReferenced;
        event dlgFinalized eFinalized;
        event dlgonCallInvite eonCallInvite;
        event dlgonCancelledCallInvite eonCancelledCallInvite;
        event dlgSetJniIdentityHashCode eSetJniIdentityHashCode;
        event dlgSetJniManagedPeerState eSetJniManagedPeerState;
        event dlgSetPeerReference eSetPeerReference;
        event dlgUnregisterFromRuntime eUnregisterFromRuntime;
    }
}
