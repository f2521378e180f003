// Stand-in for Lottie.Forms.AnimationView (Com.Airbnb.Xamarin.Forms.Lottie): a Forms view that plays the animation
// named by Animation. This machine has no screen to draw its frames on, so a play ends as soon as it starts: the
// view raises OnFinished on the UI thread (ConfirmationPage's Animation_OnFinished handler has that signature).
// With AutoPlay it plays once it is put on a page.
using System;
using Xamarin.Forms;

namespace Lottie.Forms
{
    public class AnimationView : View
    {
        public static readonly BindableProperty AnimationProperty = BindableProperty.Create(
            nameof(Animation), typeof(string), typeof(AnimationView), null);

        public static readonly BindableProperty AutoPlayProperty = BindableProperty.Create(
            nameof(AutoPlay), typeof(bool), typeof(AnimationView), false);

        public event EventHandler OnFinished;

        public string Animation
        {
            get => (string)GetValue(AnimationProperty);
            set => SetValue(AnimationProperty, value);
        }

        public bool AutoPlay
        {
            get => (bool)GetValue(AutoPlayProperty);
            set => SetValue(AutoPlayProperty, value);
        }

        public void PlayAnimation()
        {
            Device.BeginInvokeOnMainThread(() => OnFinished?.Invoke(this, EventArgs.Empty));
        }

        protected override void OnParentSet()
        {
            base.OnParentSet();
            if (Parent != null && AutoPlay)
                PlayAnimation();
        }
    }
}
