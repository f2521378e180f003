/*
 * Entry whose SelectText only broadcasts a "keyDone" MessagingCenter message, sending itself as
 * the sender.
 */
using Xamarin.Forms;

namespace CalbeVio.CustomControls
{
    public class StatusLogEntry : Entry
    {
        public void SelectText()
        {
            MessagingCenter.Send<object>(this, "keyDone");
        }
    }
}
