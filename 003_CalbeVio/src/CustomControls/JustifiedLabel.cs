using Xamarin.Forms;

namespace CalbeVio.CustomControls
{
    /// <summary>
    /// Label whose text the platform justifies between the margins.
    /// </summary>
    public class JustifiedLabel : Label
    {
    }
}
