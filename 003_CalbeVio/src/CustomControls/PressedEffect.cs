using System;
using System.Windows.Input;
using Xamarin.Forms;

namespace CalbeVio.CustomControls
{
    /// <summary>
    /// Press effect of the dial pad keys: a tap runs TapCommand with TapParameter, a long press
    /// runs LongTapCommand with LongParameter, and Color is the colour a key shows while pressed.
    /// Setting TapCommand on a view makes its taps run it (a Button's clicks, any other view's
    /// tap gesture); the long press and the pressed colour are the platform effect's, where one
    /// is exported under this name.
    /// </summary>
    public class PressedEffect : RoutingEffect
    {
        public static readonly BindableProperty TapCommandProperty =
            BindableProperty.CreateAttached("TapCommand", typeof(ICommand), typeof(PressedEffect), null, propertyChanged: OnTapCommandChanged);

        public static readonly BindableProperty TapParameterProperty =
            BindableProperty.CreateAttached("TapParameter", typeof(object), typeof(PressedEffect), null);

        public static readonly BindableProperty LongTapCommandProperty =
            BindableProperty.CreateAttached("LongTapCommand", typeof(ICommand), typeof(PressedEffect), null);

        public static readonly BindableProperty LongParameterProperty =
            BindableProperty.CreateAttached("LongParameter", typeof(object), typeof(PressedEffect), null);

        public static readonly BindableProperty ColorProperty =
            BindableProperty.CreateAttached("Color", typeof(Color), typeof(PressedEffect), Color.Default);

        /// <summary>
        /// Set once a view's taps are hooked, so a command set again is not hooked twice.
        /// </summary>
        private static readonly BindableProperty IsTapHookedProperty =
            BindableProperty.CreateAttached("IsTapHooked", typeof(bool), typeof(PressedEffect), false);

        public PressedEffect() : base("CalbeVio." + nameof(PressedEffect))
        {
        }

        public static ICommand GetTapCommand(BindableObject view)
        {
            return (ICommand)view.GetValue(TapCommandProperty);
        }

        public static void SetTapCommand(BindableObject view, ICommand value)
        {
            view.SetValue(TapCommandProperty, value);
        }

        public static object GetTapParameter(BindableObject view)
        {
            return view.GetValue(TapParameterProperty);
        }

        public static void SetTapParameter(BindableObject view, object value)
        {
            view.SetValue(TapParameterProperty, value);
        }

        public static ICommand GetLongTapCommand(BindableObject view)
        {
            return (ICommand)view.GetValue(LongTapCommandProperty);
        }

        public static void SetLongTapCommand(BindableObject view, ICommand value)
        {
            view.SetValue(LongTapCommandProperty, value);
        }

        public static object GetLongParameter(BindableObject view)
        {
            return view.GetValue(LongParameterProperty);
        }

        public static void SetLongParameter(BindableObject view, object value)
        {
            view.SetValue(LongParameterProperty, value);
        }

        public static Color GetColor(BindableObject view)
        {
            return (Color)view.GetValue(ColorProperty);
        }

        public static void SetColor(BindableObject view, Color value)
        {
            view.SetValue(ColorProperty, value);
        }

        /// <summary>
        /// Hooks the view's taps the first time it gets a command. The command and parameter are
        /// read at each tap, so later changes need no new hook.
        /// </summary>
        private static void OnTapCommandChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (newValue == null || (bool)bindable.GetValue(IsTapHookedProperty))
                return;

            if (bindable is Button button)
            {
                button.Clicked += OnTapped;
            }
            else if (bindable is View view)
            {
                var tapGesture = new TapGestureRecognizer();
                tapGesture.Tapped += OnTapped;
                view.GestureRecognizers.Add(tapGesture);
            }
            else
            {
                return;
            }
            bindable.SetValue(IsTapHookedProperty, true);
        }

        /// <summary>
        /// The sender is the tapped view: the Button for a click, the view for its tap gesture.
        /// </summary>
        private static void OnTapped(object sender, EventArgs e)
        {
            var view = (BindableObject)sender;
            ICommand command = GetTapCommand(view);
            object parameter = GetTapParameter(view);
            if (command != null && command.CanExecute(parameter))
            {
                command.Execute(parameter);
            }
        }
    }
}
