/*
 * Attaches a tooltip to any view through attached properties. HasTooltip adds or removes a
 * ControlTooltipEffect instance in the view's Effects, while the text, colours and position are
 * stored on the view itself for the platform effect to read. Only HasTooltip reacts to changes;
 * the other properties have no callbacks, so changing them while the tooltip is on does nothing in
 * this class.
 */
using System.Linq;
using Xamarin.Forms;

namespace CalbeVio.Effects
{
    /// <summary>
    /// Tooltip shown when its view is tapped: Text in TextColor on BackgroundColor, placed at
    /// Position. Setting HasTooltip adds the effect to the view and clearing it removes it, so
    /// switching it off and on again rebuilds the tooltip. The platform effect exported as
    /// "CalbeVio.ControlTooltipEffect" shows it.
    /// </summary>
    public class ControlTooltipEffect : RoutingEffect
    {
        /// <summary>
        /// Its callback fires only when the stored value changes, so setting true twice adds only
        /// one effect.
        /// </summary>
        public static readonly BindableProperty HasTooltipProperty =
            BindableProperty.CreateAttached("HasTooltip", typeof(bool), typeof(ControlTooltipEffect), false, propertyChanged: OnHasTooltipChanged);

        public static readonly BindableProperty TextProperty =
            BindableProperty.CreateAttached("Text", typeof(string), typeof(ControlTooltipEffect), null);

        /// <summary>
        /// A view gets white text on a black background at the top when only HasTooltip and Text
        /// are set.
        /// </summary>
        public static readonly BindableProperty TextColorProperty =
            BindableProperty.CreateAttached("TextColor", typeof(Color), typeof(ControlTooltipEffect), Color.White);

        public static readonly BindableProperty BackgroundColorProperty =
            BindableProperty.CreateAttached("BackgroundColor", typeof(Color), typeof(ControlTooltipEffect), Color.Black);

        public static readonly BindableProperty PositionProperty =
            BindableProperty.CreateAttached("Position", typeof(TooltipPosition), typeof(ControlTooltipEffect), TooltipPosition.Top);

        /// <summary>
        /// nameof(CalbeVio) yields the namespace's name, so the resolved effect name follows that
        /// namespace if it is renamed.
        /// </summary>
        public ControlTooltipEffect() : base(nameof(CalbeVio) + "." + nameof(ControlTooltipEffect))
        {
        }

        public static bool GetHasTooltip(BindableObject view)
        {
            return (bool)view.GetValue(HasTooltipProperty);
        }

        public static void SetHasTooltip(BindableObject view, bool value)
        {
            view.SetValue(HasTooltipProperty, value);
        }

        public static string GetText(BindableObject view)
        {
            return (string)view.GetValue(TextProperty);
        }

        public static void SetText(BindableObject view, string value)
        {
            view.SetValue(TextProperty, value);
        }

        public static Color GetTextColor(BindableObject view)
        {
            return (Color)view.GetValue(TextColorProperty);
        }

        public static void SetTextColor(BindableObject view, Color value)
        {
            view.SetValue(TextColorProperty, value);
        }

        public static Color GetBackgroundColor(BindableObject view)
        {
            return (Color)view.GetValue(BackgroundColorProperty);
        }

        public static void SetBackgroundColor(BindableObject view, Color value)
        {
            view.SetValue(BackgroundColorProperty, value);
        }

        public static TooltipPosition GetPosition(BindableObject view)
        {
            return (TooltipPosition)view.GetValue(PositionProperty);
        }

        public static void SetPosition(BindableObject view, TooltipPosition value)
        {
            view.SetValue(PositionProperty, value);
        }

        private static void OnHasTooltipChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // On a bindable that is not a View, the value is kept but no effect is added or
            // removed.
            if (!(bindable is View view))
                return;

            if ((bool)newValue)
            {
                view.Effects.Add(new ControlTooltipEffect());
            }
            else
            {
                // Only the first tooltip effect found is removed. If none is there, clearing the
                // flag changes nothing.
                var tooltipEffect = view.Effects.FirstOrDefault(e => e is ControlTooltipEffect);
                if (tooltipEffect != null)
                {
                    view.Effects.Remove(tooltipEffect);
                }
            }
        }
    }
}
