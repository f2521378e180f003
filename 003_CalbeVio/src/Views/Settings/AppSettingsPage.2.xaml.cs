using System;
using CalbeVio.Interfaces;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeVio.Views.Settings
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AppSettingsPage : ContentPage, IView
    {
        static readonly NLog.Logger Logger = NLog.LogManager.GetCurrentClassLogger();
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
