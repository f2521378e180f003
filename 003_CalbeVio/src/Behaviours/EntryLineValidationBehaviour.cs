/*
 * Colors the BoxView it is attached to according to the bindable IsValid flag. The property's
 * change callback looks up the White or LightOrange application resource and assigns it to the
 * associated view's Color, and attaching applies the current value once.
 */
using NLog;
using System;
using Xamarin.Forms;

namespace CalbeVio.Behaviours
{
    public class EntryLineValidationBehaviour : BehaviorBase<BoxView>
    {
        static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        public bool IsValid
        {
            get
            {
                return (bool)GetValue(IsValidProperty);
            }
            set
            {
                if (IsValid == value)
                    return;

                SetValue(IsValidProperty, value);

                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Defaults to true. The change callback runs only when the value changes, so a view left
        /// valid would never be colored without the call made on attach.
        /// </summary>
        public static readonly BindableProperty IsValidProperty =
            BindableProperty.Create("IsValid", typeof(bool), typeof(EntryLineValidationBehaviour), true, propertyChanged: (bindable, oldValue, newValue) =>
            {
                OnIsValidChanged(bindable, newValue);
            });

        private static void OnIsValidChanged(BindableObject bindable, object newValue)
        {
            try
            {
                var behavior = bindable as EntryLineValidationBehaviour;
                if (behavior != null)
                {
                    if (newValue is bool)
                    {
                        var valid = (bool)newValue;
                        // A missing resource key or an unset AssociatedObject throws here; the
                        // exception is logged and the color stays as it was.
                        behavior.AssociatedObject.Color = valid ? (Color)Application.Current.Resources["White"] : (Color)Application.Current.Resources["LightOrange"];
                    }

                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        protected override void OnAttachedTo(BoxView bindable)
        {
            base.OnAttachedTo(bindable);
            OnIsValidChanged(this, IsValid);
        }
    }
}
