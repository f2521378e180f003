/*
 * Result states for sending an SMS, with None as the default zero value.
 */
namespace CalbeVio.Helper
{
    public enum SMSState
    {
        None,
        Sent,
        SendFailed,
        Cancelled
    }
}
