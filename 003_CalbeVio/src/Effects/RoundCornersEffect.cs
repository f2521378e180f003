using System.Linq;
using Xamarin.Forms;

namespace CalbeVio.Effects
{
    /// <summary>
    /// Rounds the corners of its view with CornerRadius. A radius above 0 adds the effect to the
    /// view and 0 removes it; the platform effect exported as "CalbeVio.RoundCornersEffect" clips
    /// the view.
    /// </summary>
    public class RoundCornersEffect : RoutingEffect
    {
        public static readonly BindableProperty CornerRadiusProperty =
            BindableProperty.CreateAttached("CornerRadius", typeof(int), typeof(RoundCornersEffect), 0, propertyChanged: OnCornerRadiusChanged);

        public RoundCornersEffect() : base(nameof(CalbeVio) + "." + nameof(RoundCornersEffect))
        {
        }

        public static int GetCornerRadius(BindableObject view)
        {
            return (int)view.GetValue(CornerRadiusProperty);
        }

        public static void SetCornerRadius(BindableObject view, int value)
        {
            view.SetValue(CornerRadiusProperty, value);
        }

        private static void OnCornerRadiusChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (!(bindable is View view))
                return;

            var roundCornersEffect = view.Effects.FirstOrDefault(e => e is RoundCornersEffect);
            if ((int)newValue > 0 && roundCornersEffect == null)
            {
                view.Effects.Add(new RoundCornersEffect());
            }
            else if ((int)newValue == 0 && roundCornersEffect != null)
            {
                view.Effects.Remove(roundCornersEffect);
            }
        }
    }
}
