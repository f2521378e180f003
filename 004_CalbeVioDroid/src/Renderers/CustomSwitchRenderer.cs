/*
 * Turns off thumb and track tinting on the native switch behind a CustomSwitch the first time a
 * new element is attached.
 */
using System;

using Android.Graphics;

using CalbeVio.CustomControls;
using CalbeVio.Droid.Renderers;

using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

using NLog;
[assembly: ExportRenderer(typeof(CustomSwitch), typeof(CustomSwitchRenderer))]
namespace CalbeVio.Droid.Renderers
{
    public class CustomSwitchRenderer : SwitchRenderer
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        private CustomSwitch view;

        protected override void OnElementChanged(ElementChangedEventArgs<Switch> e)
        {
            base.OnElementChanged(e);
            
            try
            {
                // Returns when an element is being replaced or removed, so the setup runs only for
                // a newly attached element.
                if (e?.OldElement != null || e?.NewElement == null)
                {
                    return;
                }

                view = (CustomSwitch)Element;
                // PorterDuff Dst keeps the destination pixels and discards the tint source, so the
                // tint colors have no visible effect.
                this.Control.ThumbTintMode = PorterDuff.Mode.Dst;
                this.Control.TrackTintMode = PorterDuff.Mode.Dst;
            }
            catch (Exception ex) { Logger.Error(ex); }
        }
    }
}
