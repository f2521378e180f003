/*
 * On appearing, hides the home dashboard's public number picker and unfocuses the phone number
 * field before running the base appearing logic.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using NLog;

using CalbeVio;
using CalbeVio.Interfaces;

namespace CalbeVio.Views
{
    public partial class AppSettingsPage : ContentPage, IView
    {
		private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        protected override async void OnAppearing()
        {
            try
            {
				App.Instance.oHomeDashBoard.ShowPublicNumberPicker(false);

                txtDevicePhoneNumber.Unfocus();

                base.OnAppearing();
			}
            catch (Exception ex)
            {
				// The exception is logged and swallowed because an async void override gives
				// callers nothing to await or catch.
				Logger.Error(ex);
            }
        }
	}
}
