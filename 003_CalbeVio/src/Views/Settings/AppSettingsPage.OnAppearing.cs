/*
 * Removes focus from the device phone number entry each time the settings page appears, then runs
 * the base handler; any exception is only logged.
 */
using System;
using CalbeVio.Interfaces;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeVio.Views.Settings
{
    public partial class AppSettingsPage : ContentPage, IView
    {
        protected override async void OnAppearing()
        {
            try
            {
               this.txtDevicePhoneNumber.Unfocus();
               base.OnAppearing();
            }
            catch (Exception error)
            {
                Logger.Error(error);
            }
        }

    }
}
