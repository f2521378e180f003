/*
 * Call-related enums: the state a call is in, from None through Error; whether it is VoIP or PSTN;
 * and which direction it runs.
 */
using System.Runtime.CompilerServices;
using Xamarin.Forms;

namespace CalbeVio.Helper
{
    public enum CallState
    {
        None,
        Dialing,
        Calling,
        Ringing,
        Answered,
        Connected,
        OnHold,
        OnHook,
        Error
    }

    public enum CallType
    {
        None,
        VoIP,
        PSTN
    }

    public enum Direction
    {
        Unknown,
        Inbound,
        Outbound
    }
}
