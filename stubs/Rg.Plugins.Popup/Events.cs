// Stand-in for the namespace Rg.Plugins.Popup.Events (Rg.Plugins.Popup): the app's files import it but call nothing
// in it, so it holds no public type; this one only makes the namespace exist.
namespace Rg.Plugins.Popup.Events
{
    internal static class EventsNamespace
    {
    }
}
