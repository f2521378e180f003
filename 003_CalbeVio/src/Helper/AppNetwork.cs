using System;
using System.Collections.Generic;
using System.Net;
using System.Threading.Tasks;
using NLog;
using CalbeVio.ViewModels.Settings;

namespace CalbeVio.Helper
{
    /// <summary>
    /// The device's network: its address (shown in the logs) and name lookups done ahead of the
    /// server calls.
    /// </summary>
    public class AppNetwork
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        public AppNetwork()
        {
            UpdateIPAddress();
        }

        /// <summary>
        /// Resolves the host names of the servers the app is set to use (as BravetoAPI.SetAPIRoot
        /// chooses them), so the first calls do not wait for the lookups.
        /// </summary>
        public async Task ResolverPrimer()
        {
            try
            {
                List<string> URLs = new List<string>();
                if (AppSettingsPageViewModel.appTestMode && TestSettingsPageViewModel.useBravetoApiLocalHost)
                {
                    URLs.Add(TestSettingsPageViewModel.strLocalHostURL);
                }
                else
                {
                    bool bStage = AppSettingsPageViewModel.appTestMode ? TestSettingsPageViewModel.useBravetoAPIStage : AppSettings.UseBravetoAPIStage;
                    URLs.Add(BravetoAPI.URL_Auth);
                    URLs.Add(bStage ? BravetoAPI.URL_API_Stage_Root : BravetoAPI.URL_API_Prod_Root);
                    URLs.Add(bStage ? BravetoAPI.URL_API_File_Stage_Root : BravetoAPI.URL_API_File_Prod_Root);
                }

                foreach (string URL in URLs)
                {
                    string Host = new Uri(URL).Host;
                    IPAddress[] Addresses = await Dns.GetHostAddressesAsync(Host);
                    Logger.Debug(Host + ": " + string.Join<IPAddress>(", ", Addresses));
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        /// <summary>
        /// Reads the device's current address into the logs' context (clientip).
        /// </summary>
        public void UpdateIPAddress()
        {
            try
            {
                string sIPAddress = App.Instance.oUtils.GetIPAddress();
                NLog.GlobalDiagnosticsContext.Set("clientip", sIPAddress);
                Logger.Debug(sIPAddress);
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }
    }
}
