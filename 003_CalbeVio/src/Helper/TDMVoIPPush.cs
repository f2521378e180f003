namespace CalbeVio.Helper
{
    /// <summary>
    /// How calls reach this device, as last told to the server's notification API.
    /// </summary>
    public static class TDMVoIPPush
    {
        /// <summary>
        /// Same values as AppStates.LastNotificationCall (0 = not told yet).
        /// </summary>
        public enum Notify
        {
            PhoneCall = (int)AppStates.LastNotificationCall.TDM,
            VoIPCall = (int)AppStates.LastNotificationCall.VoIP
        }
    }
}
