/*
 * Declares a Xamarin.Essentials permission that asks Android at runtime for the Bluetooth scan and
 * connect permissions together, so one request covers both.
 */
using System.Collections.Generic;
using Xamarin.Essentials;
using static Xamarin.Essentials.Permissions;

namespace CalbeVio.Droid.Classes
{
    public class BLEPermission : BasePlatformPermission
    {
        public override (string androidPermission, bool isRuntime)[] RequiredPermissions =>
            new List<(string androidPermission, bool isRuntime)>
            {
                (Android.Manifest.Permission.BluetoothScan, true),
                (Android.Manifest.Permission.BluetoothConnect, true),
            }.ToArray();
    }
}
