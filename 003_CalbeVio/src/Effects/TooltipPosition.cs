/*
 * The four sides at which a tooltip can be placed.
 */
using Xamarin.Forms;

namespace CalbeVio.Effects
{
    public enum TooltipPosition
    {
        Top,
        Bottom,
        Left,
        Right
    }
}
