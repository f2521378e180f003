/*
 * When the page appears, hides the public number picker on the home dashboard and logs any
 * exception, so the base appearance handling still runs.
 */
using System;
using CalbeVio.Interfaces;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NLog;

namespace CalbeVio.Views
{
    public partial class VOIPSettings : ContentPage, IView
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        protected override async void OnAppearing()
        {
            try
            {
                // Passing false hides the picker; if the app instance or its dashboard is null,
                // the exception is caught and logged below.
                App.Instance.oHomeDashBoard.ShowPublicNumberPicker(false);
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
            base.OnAppearing();
        }
    }
}
