using Xamarin.Forms;

namespace CalbeVio.CustomControls
{
    /// <summary>
    /// Switch that the platform draws with its own untinted thumb and track.
    /// </summary>
    public class CustomSwitch : Switch
    {
    }
}
