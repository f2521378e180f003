// Stand-in for Xamarin.Essentials' Permissions.BasePlatformPermission as 004's BLEPermission derives from it (the Android
// flavour, whose RequiredPermissions lists the Android permission names and whether each is granted at run time).
namespace Xamarin.Essentials
{
    public static class Permissions
    {
        public class BasePlatformPermission
        {
            public virtual (string androidPermission, bool isRuntime)[] RequiredPermissions =>
                new (string androidPermission, bool isRuntime)[0];
        }
    }
}
