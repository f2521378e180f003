/*
 * Extends the platform Editor with a line color, which defaults to gray, and a flag for whether
 * the border is shown, which defaults to true. Both are one-way bindable properties that are read
 * and written through typed wrapper properties.
 */
using Xamarin.Forms;

namespace CalbeVio.CustomControls
{
    public class RoundedEditor : Editor
    {

        public static readonly BindableProperty LineColorProperty =
            BindableProperty.Create(propertyName: nameof(LineColor),
                                    returnType: typeof(Color),
                                    declaringType: typeof(EntryBorder),
                                    defaultValue: Color.Gray,
                                    defaultBindingMode: BindingMode.OneWay);

        public static readonly BindableProperty IsBorderEnabledProperty =
            BindableProperty.Create(propertyName: nameof(IsBorderEnabled),
                                    returnType: typeof(bool),
                                    declaringType: typeof(EntryBorder),
                                    defaultValue: true,
                                    defaultBindingMode: BindingMode.OneWay);

        public Color LineColor
        {
            get
            {
                return ((Color)(GetValue(LineColorProperty)));
            }
            set
            {
                // Assigning the current color returns early, so SetValue and the explicit change
                // notification run only when the color actually differs.
                if (LineColor == value)
                    return;

                SetValue(LineColorProperty, value);
                OnPropertyChanged(nameof(LineColor));
            }
        }

        public bool IsBorderEnabled
        {
            get
            {
                return ((bool)(GetValue(IsBorderEnabledProperty)));
            }
            set
            {
                // The flag uses the same guard: setting it to its present value, for example true
                // over the default true, does nothing.
                if (IsBorderEnabled == value)
                    return;

                SetValue(IsBorderEnabledProperty, value);
                OnPropertyChanged(nameof(IsBorderEnabled));
            }
        }
    }
}
