namespace CalbeVio.CustomControls
{
    /// <summary>
    /// The dial pad's number field: an EntryBorder that the platform draws without background
    /// and with the dial pad's caret.
    /// </summary>
    public class DialpadEntry : EntryBorder
    {
    }
}
