/*
 * Subclasses the AppCompat TabbedPageRenderer with only a constructor that passes the context
 * through, adding no behavior of its own.
 */
using Android.Content;

using Xamarin.Forms;
using Xamarin.Forms.Platform.Android.AppCompat;

namespace CalbeVio.Droid.Renderers
{
    public class CustomTabbedPageRenderer : TabbedPageRenderer
    {
        public CustomTabbedPageRenderer(Context context) : base(context)
        {
        }
    }
}
