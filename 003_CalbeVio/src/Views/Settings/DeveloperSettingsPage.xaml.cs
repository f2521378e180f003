/*
 * Code-behind for a developer settings page: the constructor binds a view model, OnParentSet asks
 * it to refresh, and OnDisappearing saves app settings only when the view model reports a change.
 * Button handlers vibrate the device, or add or remove test contacts through the app instance and
 * confirm with an alert. Failures are logged rather than rethrown.
 */
using System;
using System.Threading.Tasks;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;
using CalbeVio.ViewModels.Settings;
using CalbeVio.Interfaces;
using CalbeVio.Helper;

namespace CalbeVio.Views.Settings
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class DeveloperSettingsPage : ContentPage, IView
	{
		private static readonly NLog.Logger Logger = NLog.LogManager.GetCurrentClassLogger();

		public DeveloperSettingsPageViewModel oDeveloperSettingsPageViewModel;
		public DeveloperSettingsPage()
		{
			try
			{
				InitializeComponent();
				// The same view model instance is kept in the field so the lifecycle overrides can
				// read its flag and refresh it.
				this.BindingContext = oDeveloperSettingsPageViewModel = new DeveloperSettingsPageViewModel(this.Navigation, this);

				// The label and switch stay disabled on every platform other than iOS.
				this.lCDE.IsEnabled = Device.RuntimePlatform == Device.iOS;
				this.swCDE.IsEnabled = Device.RuntimePlatform == Device.iOS;
			}
			catch (Exception ex)
			{
				Logger.Error(ex);
			}
		}
		protected override async void OnDisappearing()
		{
			try
			{
				if (oDeveloperSettingsPageViewModel.SettingChanged)
				{
					// The flag is cleared before the save is awaited, so a failed save is logged
					// but not retried on the next disappearance.
					oDeveloperSettingsPageViewModel.SettingChanged = false;
					await AppSettings.Save();
				}
			}
			catch (Exception ex)
			{
				Logger.Error(ex);
			}
			base.OnDisappearing();
		}
		protected async override void OnParentSet()
		{
			try
			{
				base.OnParentSet();
				await oDeveloperSettingsPageViewModel.RefreshData();
			}
			catch (Exception ex)
			{
				Logger.Error(ex);
			}
		}
		public async Task Clear()
		{

		}
		private void btnTest_Clicked(object sender, EventArgs e)
		{
			Vibration.Vibrate();
		}
		private async void btnUpdateLocation_Clicked(object sender, EventArgs e)
		{

		}
		private async void btnAdd200Contacts_Clicked(object sender, EventArgs e)
		{
			try
			{
				await App.Instance.AddTestContacts(200);
				await this.DisplayAlert("Done.", "", "OK");
			}
			catch (Exception ex)
			{
				Logger.Error(ex);
			}
		}
		private async void btnRemoveTestContacts_Clicked(object sender, EventArgs e)
		{
			try
			{
				await App.Instance.RemoveTestContacts();
				await this.DisplayAlert("Done.", "", "OK");
			}
			catch (Exception ex)
			{
				Logger.Error(ex);
			}
		}
	}
}
