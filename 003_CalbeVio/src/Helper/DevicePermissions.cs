/*
 * Asks the user for contacts, phone, microphone and storage access through the CrossPermissions
 * plugin, and keeps the last status it saw for each in four shared static fields. QueryPermissions
 * handles one permission type per call. It goes through CheckDevicePermissions, which checks and,
 * if needed, requests. It may then show an explanatory alert, request again, and open the app
 * settings page when access is still missing. GetPermissions only reads current statuses into the
 * same fields without prompting, and every path logs exceptions instead of throwing.
 */
using NLog;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using System;
using System.Threading.Tasks;
using static CalbeVio.Helper.AppStates;
using CalbeVio.ViewModels.Settings;
using Xamarin.Forms;

namespace CalbeVio.Helper
{
    public static class DevicePermissions
    {
        private static readonly ILogger Logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Last known status per permission, shared by QueryPermissions and GetPermissions. Each
        /// starts as Unknown and changes only when one of those methods checks or requests that
        /// permission.
        /// </summary>
        public static PermissionStatus oPermissionPhone = PermissionStatus.Unknown,
                                       oPermissionMicrophone = PermissionStatus.Unknown,
                                       oPermissionContacts = PermissionStatus.Unknown,
                                       oPermissionStorage = PermissionStatus.Unknown;

        /// <summary>
        /// Returns true when the permission ends up granted, for Contacts whatever the outcome, and
        /// for any type the branches below do not match. Returns false when phone, microphone or
        /// storage stays ungranted, or when anything throws. forceRequest is read only by the
        /// Storage branch.
        /// </summary>
        public static async Task<bool> QueryPermissions(PermissionType permissionType, bool forceRequest = false)
        {
            bool ret = false;
            try
            {
                if(permissionType == PermissionType.Contacts)
                {
                    // Contacts are handled only while the contacts setting is on; when it is off
                    // nothing is checked and the method returns true.
                    if (AppSettingsPageViewModel.useContacts)
                    {
                        // CheckDevicePermissions already requests once if the status is not
                        // Granted, so the block below is a second request after the user declined
                        // or the plugin reported another status.
                        oPermissionContacts = await CheckDevicePermissions(Permission.Contacts);
                        if (oPermissionContacts != PermissionStatus.Granted)
                        {
                            if (Device.RuntimePlatform != "iOS")
                            {
                                await CrossPermissions.Current.ShouldShowRequestPermissionRationaleAsync(Permission.Contacts);
                            }
                            var results =
                            await CrossPermissions.Current.RequestPermissionsAsync(Permission.Contacts);
                            // The plugin's result may be null or lack this key; in that case the
                            // status from CheckDevicePermissions is kept.
                            if (results != null && results.ContainsKey(Permission.Contacts))
                            {
                                oPermissionContacts = results[Permission.Contacts];
                            }
                            if (oPermissionContacts != PermissionStatus.Granted)
                            {
                                // A denial turns the contacts setting off, so later calls skip
                                // this branch until it is turned on again; this flag, not the
                                // return value, carries the Contacts outcome.
                                AppSettingsPageViewModel.useContacts = false;
                            }
                        }
                        Logger.Debug($"oPermissionContacts: { oPermissionContacts.ToString() }");
                    }
                }
                else if (permissionType == PermissionType.Phone)
                {
                    oPermissionPhone = await CheckDevicePermissions(Permission.Phone);
                    if (oPermissionPhone != PermissionStatus.Granted)
                    {
                        // On iOS the alert is always shown; on other platforms it is shown only
                        // when the plugin reports that a rationale should be displayed.
                        bool showRequestRationale = Device.RuntimePlatform == "iOS";
                        if (!showRequestRationale)
                        {
                            showRequestRationale = await CrossPermissions.Current.ShouldShowRequestPermissionRationaleAsync(Permission.Phone);
                        }
                        if (showRequestRationale)
                        {
                            await App.Instance.MainPage.DisplayAlert("Phone Access", $"\"Braveto\" needs to access phone info.", "OK");
                        }

                        var results =
                            await CrossPermissions.Current.RequestPermissionsAsync(Permission.Phone);
                        if (results != null && results.ContainsKey(Permission.Phone))
                        {
                            oPermissionPhone = results[Permission.Phone];
                        }
                        // Still not granted after the second request: the app's system settings
                        // page is opened so the user can enable access by hand, and the call is
                        // not awaited. The method then returns false below.
                        if (oPermissionPhone != PermissionStatus.Granted)
                        {
                            CrossPermissions.Current.OpenAppSettings();
                        }
                    }
                    Logger.Debug($"oPermissionPhone: { oPermissionPhone.ToString() }");
                    if (oPermissionPhone != PermissionStatus.Granted)
                    {
                        return ret;
                    }
                }
                else if (permissionType == PermissionType.Microphone)
                {
                    oPermissionMicrophone = await CheckDevicePermissions(Permission.Microphone);
                    if (oPermissionMicrophone != PermissionStatus.Granted)
                    {
                        bool showRequestRationale = Device.RuntimePlatform == "iOS";
                        if (!showRequestRationale)
                        {
                            showRequestRationale = await CrossPermissions.Current.ShouldShowRequestPermissionRationaleAsync(Permission.Microphone);
                        }
                        if (showRequestRationale)
                        {
                            await App.Instance.MainPage.DisplayAlert("Microphone Access", $"\"Braveto\" needs to access the microphone to so you can make and receive Internet calls.", "OK");
                        }

                        var results =
                            await CrossPermissions.Current.RequestPermissionsAsync(Permission.Microphone);
                        if (results != null && results.ContainsKey(Permission.Microphone))
                        {
                            oPermissionMicrophone = results[Permission.Microphone];
                        }
                        if (oPermissionMicrophone != PermissionStatus.Granted)
                        {
                            CrossPermissions.Current.OpenAppSettings();
                        }
                    }
                    Logger.Debug($"oPermissionMicrophone: { oPermissionMicrophone.ToString() }");
                    if (oPermissionMicrophone != PermissionStatus.Granted)
                    {
                        return ret;
                    }
                }
                else if (permissionType == PermissionType.Storage)
                {
                    oPermissionStorage = await CheckDevicePermissions(Permission.Storage);
                    // Unlike Phone and Microphone, the prompt-and-settings sequence runs only
                    // while the status is Unknown. A Denied or other non-granted status skips it
                    // and, without forceRequest, leads straight to the false return.
                    if (oPermissionStorage == PermissionStatus.Unknown)
                    {
                        bool showRequestRationale = Device.RuntimePlatform == "iOS";
                        if (!showRequestRationale)
                        {
                            showRequestRationale = await CrossPermissions.Current.ShouldShowRequestPermissionRationaleAsync(Permission.Storage);
                        }
                        if (showRequestRationale)
                        {
                            await App.Instance.MainPage.DisplayAlert("Storage Access", $"\"Braveto\" needs to access the storage to so you can access photo, media and files.", "OK");
                        }

                        var results =
                            await CrossPermissions.Current.RequestPermissionsAsync(Permission.Storage);
                        if (results != null && results.ContainsKey(Permission.Storage))
                        {
                            oPermissionStorage = results[Permission.Storage];
                        }
                        if (oPermissionStorage != PermissionStatus.Granted)
                        {
                            CrossPermissions.Current.OpenAppSettings();
                        }
                    }

                    // forceRequest repeats the whole sequence whatever the current status, even
                    // when storage is already granted, so an Unknown start followed by
                    // forceRequest runs it twice in one call.
                    if (forceRequest)
                    {
                        bool showRequestRationale = Device.RuntimePlatform == "iOS";
                        if (!showRequestRationale)
                        {
                            showRequestRationale = await CrossPermissions.Current.ShouldShowRequestPermissionRationaleAsync(Permission.Storage);
                        }
                        if (showRequestRationale)
                        {
                            await App.Instance.MainPage.DisplayAlert("Storage Access", $"\"Braveto\" needs to access the storage to so you can access photo, media and files.", "OK");
                        }

                        var results =
                            await CrossPermissions.Current.RequestPermissionsAsync(Permission.Storage);
                        if (results != null && results.ContainsKey(Permission.Storage))
                        {
                            oPermissionStorage = results[Permission.Storage];
                        }
                        if (oPermissionStorage != PermissionStatus.Granted)
                        {
                            CrossPermissions.Current.OpenAppSettings();
                        }
                    }

                    Logger.Debug($"oPermissionStorage: { oPermissionStorage.ToString() }");
                    if (oPermissionStorage != PermissionStatus.Granted)
                    {
                        return ret;
                    }
                }

                // Reached by a granted permission, by the Contacts branch whatever its result, and
                // by a permissionType no branch matches.
                ret = true;
            }
            catch (Exception ex)
            {
                // Any exception, including one from the alert or the plugin, leaves ret false; the
                // static field keeps whatever was assigned before the throw.
                Logger.Error(ex);
            }
            return ret;
        }
        /// <summary>
        /// Checks one permission and, if it is not Granted, asks the user once and returns the
        /// answer, so even a plain check can trigger a system prompt.
        /// </summary>
        public static async Task<PermissionStatus> CheckDevicePermissions(Permission inPermission)
        {
            PermissionStatus ret = PermissionStatus.Unknown;
            try
            {
                ret = await CrossPermissions.Current.CheckPermissionStatusAsync(inPermission);
                if (ret != PermissionStatus.Granted)
                {
                    var results =
                    await CrossPermissions.Current.RequestPermissionsAsync(inPermission);
                    if (results != null && results.ContainsKey(inPermission))
                    {
                        ret = results[inPermission];
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception during the check returns Unknown, and one during the request
                // returns the checked status; neither is rethrown.
                Logger.Error(ex);
            }
            return ret;
        }
        /// <summary>
        /// Refreshes the cached statuses without prompting. Storage is not read here, and contacts
        /// are read only while the contacts setting is on; otherwise oPermissionContacts keeps its
        /// previous value.
        /// </summary>
        public static async Task<bool> GetPermissions()
        {
            bool ret = false;
            try
            {
                if (AppSettingsPageViewModel.useContacts)
                {
                    oPermissionContacts = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Contacts);
                }
                oPermissionMicrophone = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Microphone);
                oPermissionPhone = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Phone);
                Logger.Debug($@"oPermissionPhone: { oPermissionPhone.ToString() }, oPermissionMicrophone: { oPermissionMicrophone.ToString() }, oPermissionContacts: { oPermissionContacts.ToString() }");
                // true means the reads completed, not that any permission is granted; the fields
                // hold that.
                ret = true;
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
            return ret;
        }


    }
}
