/*
 * Shows the VoIP settings page. The constructor creates the settings view model and binds it,
 * attaching the page to a parent reloads that view model's data, and leaving the page saves app
 * settings only if the view model flagged a change. Errors in each step are logged, not rethrown.
 */
using System;
using System.Threading.Tasks;
using CalbeVio.Helper;
using CalbeVio.Interfaces;
using CalbeVio.ViewModels.Settings;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeVio.Views
{
  [XamlCompilation(XamlCompilationOptions.Compile)]
  public partial class VOIPSettings : ContentPage, IView
  {
    public VoipSettingsPageViewModel oVoipSettingsPageViewModel;

    public VOIPSettings()
    {
      try
      {
        this.InitializeComponent();
        // The view model gets this page's navigation and the page itself, and is kept in the field
        // so the lifecycle overrides can reach it.
        this.BindingContext = (this.oVoipSettingsPageViewModel = new VoipSettingsPageViewModel(this.Navigation, this));
      }
      catch (Exception ex)
      {
        VOIPSettings.Logger.Error(ex);
      }
    }

    protected override async void OnDisappearing()
    {
      try
      {
        if (this.oVoipSettingsPageViewModel.SettingChanged)
        {
          // Cleared before the save, so a failing save still leaves the flag false.
          this.oVoipSettingsPageViewModel.SettingChanged = false;
          await AppSettings.Save();
        }
      }
      catch (Exception ex)
      {
        VOIPSettings.Logger.Error(ex);
      }
      base.OnDisappearing();
    }

    protected override async void OnParentSet()
    {
      base.OnParentSet();
      try
      {
        await this.oVoipSettingsPageViewModel.RefreshData();
      }
      catch (Exception ex)
      {
        VOIPSettings.Logger.Error(ex);
      }
    }

    public async Task Clear()
    {
    }
  }
}
