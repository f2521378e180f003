/*
 * Fills the menu's list of settings pages. RefreshData empties Items and adds rows that point at
 * page instances already held on App.Instance. It adds a Developer row only when
 * AppSettings.AppDeveloperMode is set, and a Test row only when the static
 * AppSettingsPageViewModel.appTestMode flag is set. RefreshDataCommand runs RefreshData. IsBusy is
 * true for the length of the refresh, and each change to it re-queries the command's CanExecute.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Input;
using NLog;
using CalbeVio.Helper;
using CalbeVio.Interfaces;
using CalbeVio.ViewModels.Base;
using CalbeVio.ViewModels.Settings;
using Xamarin.Forms;

namespace CalbeVio.ViewModels.Menu
{
    public class SettingsPageViewModel : ViewModelBase
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// One row of the settings list: the page it opens, with its title and icon.
        /// </summary>
        public class SettingsPageItem
        {
            public string Title { get; set; }
            public string IconSource { get; set; }
            /// <summary>
            /// Holds the page object kept on App.Instance, so opening a row reuses that instance
            /// instead of building a new page.
            /// </summary>
            public Page oContentPage { get; set; }
        }

        private volatile bool busy;

        private IView View;

        /// <summary>
        /// The list binds Items once, so the collection is filled in place and never replaced.
        /// </summary>
        public ObservableCollection<SettingsPageItem> Items { get; } = new ObservableCollection<SettingsPageItem>();

        public ICommand RefreshDataCommand { get; }

        public bool IsBusy
        {
            get => busy;
            set
            {
                if (busy == value)
                    return;
                busy = value;
                // The cast holds because the constructor creates RefreshDataCommand as a Command.
                OnPropertyChanged(nameof(IsBusy));
                ((Command)RefreshDataCommand).ChangeCanExecute();
            }
        }

        public SettingsPageViewModel(IView View)
        {
            this.View = View;
            RefreshDataCommand = new Command(async () => await RefreshData());
        }

        /// <summary>
        /// Lists the settings pages App has built; the developer and test pages only in those modes.
        /// </summary>
        public async Task RefreshData()
        {
            try
            {
                IsBusy = true;

                // Clearing first keeps repeated refreshes from piling up rows. The list has three
                // rows, four with developer mode on, and five with both modes on.
                Items.Clear();
                Items.Add(new SettingsPageItem { Title = "App", IconSource = "resource://CalbeVio.Resource.ic_menu_settings.svg", oContentPage = App.Instance.oAppSettingsPage });
                Items.Add(new SettingsPageItem { Title = "VoIP Audio", IconSource = "resource://CalbeVio.Resource.ic_voip_header.svg", oContentPage = App.Instance.oVOIPSettingsPage });
                Items.Add(new SettingsPageItem { Title = "Sounds", IconSource = "resource://CalbeVio.Resource.ic_audio_header.svg", oContentPage = App.Instance.oSoundsSettingsPage });
                if (AppSettings.AppDeveloperMode)
                {
                    Items.Add(new SettingsPageItem { Title = "Developer", IconSource = "resource://CalbeVio.Resource.ic_settings_developer.svg", oContentPage = App.Instance.oDeveloperSettingsPage });
                }
                // Reads the static field directly, so a toggle made on any
                // AppSettingsPageViewModel shows up on the next refresh.
                if (AppSettingsPageViewModel.appTestMode)
                {
                    Items.Add(new SettingsPageItem { Title = "Test", IconSource = "resource://CalbeVio.Resource.ic_settings_developer.svg", oContentPage = App.Instance.oTestSettingsPage });
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
            finally
            {
                // Runs even after a logged exception, so IsBusy cannot stay true.
                IsBusy = false;
            }
            // This is the only await, so the list is already filled synchronously before the
            // method yields.
            await Task.Yield();
        }
    }
}
