using Xamarin.Forms;

namespace CalbeVio.CustomControls
{
    /// <summary>
    /// Label whose web addresses, e-mail addresses and phone numbers the platform turns into links.
    /// </summary>
    public class HyperLinkLabel : Label
    {
    }
}
