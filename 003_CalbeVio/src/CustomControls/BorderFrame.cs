using Xamarin.Forms;

namespace CalbeVio.CustomControls
{
    /// <summary>
    /// Frame around each dial pad key.
    /// </summary>
    public class BorderFrame : Frame
    {
    }
}
