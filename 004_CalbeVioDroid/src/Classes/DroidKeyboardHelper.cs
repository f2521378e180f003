/*
 * Hides the soft keyboard when the Xamarin.Forms context is an activity, then clears focus from
 * the window's decor view. Any exception is logged and swallowed.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Views.InputMethods;
using CalbeVio.Interfaces;
using Xamarin.Forms;
using NLog;

namespace CalbeVio.Droid.Classes
{
    public class DroidKeyboardHelper : IKeyboardHelper
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        public void HideKeyboard()
        {
            try
            {
                var context = Forms.Context;
                InputMethodManager imm = context.GetSystemService(Context.InputMethodService) as InputMethodManager;
                if (imm != null && context is Activity _)
                {
                    Activity activity = context as Activity;
                    // The null-conditional gives a null token when no view has focus, instead of
                    // throwing.
                    IBinder windowToken = activity.CurrentFocus?.WindowToken;
                    imm.HideSoftInputFromWindow(windowToken, HideSoftInputFlags.None);
                    activity.Window.DecorView.ClearFocus();
                }
            }
            catch (Exception ex)
            { 
                Logger.Error(ex); 
            }
        }
    }
}
