using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportEffect(typeof(CalbeVio.Droid.Effects.PressedEffect), nameof(CalbeVio.CustomControls.PressedEffect))]
namespace CalbeVio.Droid.Effects
{
    /// <summary>
    /// The long press of PressedEffect: a long click on the view runs its LongTapCommand with its LongParameter.
    /// </summary>
    public class PressedEffect : PlatformEffect
    {
        protected override void OnAttached()
        {
            (Control ?? Container).LongClick += OnLongClick;
        }

        protected override void OnDetached()
        {
            (Control ?? Container).LongClick -= OnLongClick;
        }

        private void OnLongClick(object sender, Android.Views.View.LongClickEventArgs e)
        {
            CustomControls.PressedEffect.GetLongTapCommand(Element)?.Execute(CustomControls.PressedEffect.GetLongParameter(Element));
        }
    }
}
