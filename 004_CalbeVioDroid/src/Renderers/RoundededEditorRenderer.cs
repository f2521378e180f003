/*
 * Styles the shared RoundedEditor control on Android when it attaches. The native view's
 * background becomes one of two drawables, chosen by IsBorderEnabled. Its left, top and right
 * padding is set to a percentage of the app's screen width, and its bottom padding is set to zero.
 * Errors are logged and swallowed.
 */
using Android.Content;
using Android.Content.Res;
using System;
using CalbeVio.CustomControls;
using CalbeVio.Droid.Renderers;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using NLog;

[assembly: ExportRenderer(typeof(RoundedEditor), typeof(RoundededEditorRenderer))]

namespace CalbeVio.Droid.Renderers
{
    public class RoundededEditorRenderer : EditorRenderer
    {
        #region
        private static readonly NLog.Logger Logger = NLog.LogManager.GetCurrentClassLogger();

        private RoundedEditor element;
        /// <summary>
        /// Percentage of App.ScreenWidth used as padding on three sides.
        /// </summary>
        private int padding = 10;

        #endregion

        public RoundededEditorRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Editor> e)
        {
            base.OnElementChanged(e);
            try
            {
                element = (RoundedEditor)this.Element;

                if (Control != null)
                {
                    if (element.IsBorderEnabled)
                    {
                        Control.Background = Android.App.Application.Context.GetDrawable(Resource.Drawable.entry_bord);
                    }
                    else
                    {
                        Control.Background = Android.App.Application.Context.GetDrawable(Resource.Drawable.entry_without_bord);
                    }
                    // E.g. a ScreenWidth of 360 gives 360 * 10 / 100 = 36, which SetPadding
                    // receives as raw pixels.
                    int padding_in_dp = (int)Convert.ToInt32((App.ScreenWidth * padding) / 100d);
                    Control.SetPadding(padding_in_dp, padding_in_dp, padding_in_dp, 0);
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

    }
}
