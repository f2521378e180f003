// Stand-in for Plugin.InputKit.Shared.Controls.RadioButton (Xamarin.Forms.InputKit): a Forms StackLayout showing a
// mark, "(*)" when IsChecked and "( )" when not; a tap checks it (a radio button is not unchecked by a tap), and a
// change of IsChecked raises CheckChanged. IsChecked binds two-way by default, so a tap reaches the view model.
using System;
using Xamarin.Forms;

namespace Plugin.InputKit.Shared.Controls
{
    public class RadioButton : StackLayout
    {
        public static readonly BindableProperty IsCheckedProperty = BindableProperty.Create(
            nameof(IsChecked), typeof(bool), typeof(RadioButton), false, BindingMode.TwoWay,
            propertyChanged: (bindable, oldValue, newValue) => ((RadioButton)bindable).OnIsCheckedChanged());

        private readonly Label mark = new Label { Text = "( )", VerticalOptions = LayoutOptions.Center };

        public RadioButton()
        {
            Orientation = StackOrientation.Horizontal;
            Children.Add(mark);
            GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(() => IsChecked = true) });
        }

        public event EventHandler CheckChanged;

        public bool IsChecked
        {
            get => (bool)GetValue(IsCheckedProperty);
            set => SetValue(IsCheckedProperty, value);
        }

        private void OnIsCheckedChanged()
        {
            mark.Text = IsChecked ? "(*)" : "( )";
            CheckChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
