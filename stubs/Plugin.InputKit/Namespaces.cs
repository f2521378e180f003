// Stand-in for the namespaces Plugin.InputKit.Shared and Plugin.InputKit.Shared.Helpers (Xamarin.Forms.InputKit): the
// app's files import them but call nothing in them, so they hold no public type; these only make them exist.
namespace Plugin.InputKit.Shared
{
    internal static class SharedNamespace
    {
    }
}

namespace Plugin.InputKit.Shared.Helpers
{
    internal static class HelpersNamespace
    {
    }
}
