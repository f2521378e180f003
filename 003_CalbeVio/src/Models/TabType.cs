namespace CalbeVio.Models
{
    /// <summary>
    /// The tabs of the calls ribbon, by position.
    /// </summary>
    public enum TabType
    {
        All, Outgoing, Missed, Voicemail, Blocked
    }
}
