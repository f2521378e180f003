/*
 * Shows a tooltip beside an Android view when that view is clicked, as a Xamarin.Forms platform
 * effect. OnAttached hooks OnTap to the view's Click event. OnTap reads the text, position and
 * colors from the ControlTooltipEffect attached properties on the Element, builds a ToolTip
 * anchored to the view inside its root view, and shows it through the ToolTipsManager created in
 * the constructor. The app's configure-page view model has its ToolTipOpened flag set to true when
 * a tip is built and set back to false by TipListener when the manager reports a dismissal.
 * OnDetached unhooks the handler and asks the manager to dismiss the tip anchored to the view.
 */
using Android.Runtime;
using Android.Content;
using Android.Views;

using Com.Tomergoldst.Tooltips;

using System;
using Xamarin.Forms;

using View = Android.Views.View;
using Xamarin.Forms.Platform.Android;
using CalbeVio.Effects;

[assembly: ResolutionGroupName(nameof(CalbeVio))]
[assembly: ExportEffect(typeof(CalbeVio.Droid.Effects.TooltipEffectMessage), nameof(ControlTooltipEffect))]
namespace CalbeVio.Droid.Effects
{
    public class TooltipEffectMessage : PlatformEffect
    {
        private readonly Com.Tomergoldst.Tooltips.ToolTipsManager.ITipListener listener;
        private ToolTip toolTipView;
        private ToolTipsManager _toolTipsManager;
        public TooltipEffectMessage()
        {
            listener = new TipListener();
            // The manager reports every dismissal to the listener, which is how ToolTipOpened is
            // cleared.
            _toolTipsManager = new ToolTipsManager(listener);
        }

        private async void OnTap(object sender, EventArgs e)
        {
            // Control is null when the effect sits on an element with no native control, so
            // Container is the anchor then; OnAttached and OnDetached use the same choice so the
            // handler is removed from the view it was added to.
            View view = Control == null ? Container : Control;
            string text = ControlTooltipEffect.GetText(Element);
            // Null or empty text shows nothing and leaves ToolTipOpened unchanged.
            if (!string.IsNullOrEmpty(text))
            {
                ToolTip.Builder builder;
                // The tooltip is placed inside the root view of the window, so it can draw outside
                // the bounds of the anchor's own parent.
                View view2 = view.RootView;
                App.Instance.oConfigurePage.oConfigurePageViewModel.ToolTipOpened=true;

                // Only the last builder argument and the pad width depend on the position; Top and
                // any other value fall to the default case.
                switch (ControlTooltipEffect.GetPosition(Element))
                {
                    case TooltipPosition.Bottom:
                        // PadRight fills short text with trailing spaces up to 100 characters (80
                        // in the other cases); for example "Hi" becomes "Hi" plus 98 spaces, and
                        // text already longer is left as is.
                        builder = new ToolTip.Builder(view.Context, view, view2 as ViewGroup, text.PadRight(100, ' '), 0);

                        break;

                    case TooltipPosition.Left:
                        builder = new ToolTip.Builder(view.Context, view, view2 as ViewGroup, text.PadRight(80, ' '), 3);

                        break;

                    case TooltipPosition.Right:
                        builder = new ToolTip.Builder(view.Context, view, view2 as ViewGroup, text.PadRight(80, ' '), 4);

                        break;

                    default:
                        builder = new ToolTip.Builder(view.Context, view, view2 as ViewGroup, text.PadRight(80, ' '), 1);

                        break;
                }
                builder.SetAlign(2);

                // Forms colors are converted to Android colors and cast to the int the builder
                // expects.
                builder.SetBackgroundColor((int)ControlTooltipEffect.GetBackgroundColor(Element).ToAndroid());
                builder.SetTextColor((int)ControlTooltipEffect.GetTextColor(Element).ToAndroid());
                this.toolTipView = builder.Build();
                _toolTipsManager?.Show(toolTipView);
            }
        }

        protected override void OnAttached()
        {
            View view = Control == null ? Container : Control;
            view.Click += OnTap;
        }

        protected override void OnDetached()
        {
            View view = Control == null ? Container : Control;
            view.Click -= OnTap;
            _toolTipsManager.FindAndDismiss(view);
        }
        /// <summary>
        /// Derives from Java.Lang.Object because a managed class must do so to implement a Java
        /// interface that the native tooltip manager calls back.
        /// </summary>
        private class TipListener : Java.Lang.Object, ToolTipsManager.ITipListener
        {
            public void OnTipDismissed(View p0, int p1, bool p2)
            {
                App.Instance.oConfigurePage.oConfigurePageViewModel.ToolTipOpened = false;
            }
        }
    }
    }
