/*
 * Extends the Xamarin.Forms multiline Editor with two bindable settings: a line colour that
 * defaults to gray and a border switch that defaults to true. Both values live in the
 * bindable-property store, and bindings to them are OneWay by default.
 */
using System;
using Xamarin.Forms;

namespace CalbeVio.CustomControls
{
    public class RoundedEditorSoftKeyboard : Editor
    {
        public static readonly BindableProperty LineColorProperty =
            BindableProperty.Create("LineColor", typeof(Xamarin.Forms.Color), typeof(EntryBorder), Color.Gray, BindingMode.OneWay);

        public Xamarin.Forms.Color LineColor
        {
            get
            {
                return (Xamarin.Forms.Color)GetValue(LineColorProperty);
            }
            set
            {
                // Assigning the colour it already holds, such as gray on a fresh instance, returns
                // here and raises no change notification.
                if (LineColor == value)
                    return;

                SetValue(LineColorProperty, value);
                // Announces the change under the property's name, so bound UI picks up the new
                // colour.
                OnPropertyChanged("LineColor");
            }
        }

        public static readonly BindableProperty IsBorderEnabledProperty =
            BindableProperty.Create("IsBorderEnabled", typeof(Boolean), typeof(EntryBorder), true, BindingMode.OneWay);

        public bool IsBorderEnabled
        {
            get
            {
                return (Boolean)GetValue(IsBorderEnabledProperty);
            }
            set
            {
                // An unchanged value, such as true on a fresh instance, stops here before the
                // store and the notification run.
                if (IsBorderEnabled == value)
                    return;

                SetValue(IsBorderEnabledProperty, value);
                OnPropertyChanged("IsBorderEnabled");
            }
        }
    }
}
