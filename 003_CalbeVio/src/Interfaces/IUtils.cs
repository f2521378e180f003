/*
 * Platform services the shared code calls into. They cover setting the App and a token, background
 * checks, and a badge counter that can be set, incremented and read. They also report the API
 * level, device phone number and platform, and handle notification permissions and clearing,
 * placing a phone call, and quitting. The rest give the IP address and country code, check
 * Bluetooth permission as a VoIPPermission state, and share and configure logging.
 */
using System;
using System.Threading.Tasks;
using CalbeVio.Helper;
using static CalbeVio.Helper.BravetoAPI;

namespace CalbeVio.Interfaces
{
    public interface IUtils
    {
        void SetApp(App App);

        void SetToken(String inToken);

        Boolean IsBackgroundOrInactive();
        Boolean IsBackground();
        void SetBadgeCount(Int32 Count);
        void IncBadgeCount();
        Int32 GetBadgeCount();
        Int32 GetAPILevel();
        
        String GetDevicePhoneNumber();
        String GetDevicePlatform();

        void CheckNotificationPermissions();
        void MakeTDMPhoneCall(String PhoneNumber, String DisplayName);

        void ClearNotifications();
        void Quit();

        String GetIPAddress();

        String GetUserCountryCode();

        Task<AppStates.VoIPPermission> CheckBlueToothPermission();

        void LogsShared(string tag, string LogMessage);

        void SaveLogConfigDetails(string LogLevel, string InstallationId, string accountno, string UserName);
    }
}
