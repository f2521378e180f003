/*
 * Extends the platform Button with three extra bindable values, a corner radius and two colors, so
 * they can be set from XAML or through data bindings. Each value is stored in its static
 * BindableProperty and read back through a typed CLR property. This class contains no drawing code
 * that uses them.
 */
using Xamarin.Forms;

namespace CalbeVio.CustomControls
{
    public class RoundedCornerButton : Button
    {
        /// <summary>
        /// Registered as a double with one-way binding, so changes flow from a binding source into
        /// the button but not back to the source.
        /// </summary>
        public static readonly BindableProperty CurvedCornerRadiusProperty =  
                BindableProperty.Create(propertyName: nameof(CurvedCornerRadius),                    
                                        returnType: typeof(double),                    
                                        declaringType: typeof(RoundedCornerButton),                    
                                        defaultValue: null,
                                        defaultBindingMode: BindingMode.OneWay);

        public static readonly BindableProperty CurvedBackgroundColorProperty =
                BindableProperty.Create(propertyName: nameof(CurvedBackgroundColor),
                                        returnType: typeof(Color),
                                        declaringType: typeof(RoundedCornerButton),
                                        defaultValue: null,
                                        defaultBindingMode: BindingMode.OneWay);

        public static readonly BindableProperty BorderColorProperty =
                BindableProperty.Create(propertyName: nameof(BorderColor),
                                        returnType: typeof(Color),
                                        declaringType: typeof(RoundedCornerButton),
                                        defaultValue: null,
                                        defaultBindingMode: BindingMode.OneWay);

        public double CurvedCornerRadius
        {
            get
            {
                // The getter unboxes the stored object directly to double, so it relies on the
                // property holding a double value.
                return ((double)(GetValue(CurvedCornerRadiusProperty)));
            }
            set
            {
                // The early return stops a repeated assignment of the same radius from calling
                // SetValue and raising a change notification, so listeners hear only about real
                // changes.
                if (CurvedCornerRadius == value)
                    return;

                SetValue(CurvedCornerRadiusProperty, value);
                OnPropertyChanged(nameof(CurvedCornerRadius));
            }
        }
        public Color CurvedBackgroundColor
        {
            get
            {
                return ((Color)(GetValue(CurvedBackgroundColorProperty)));
            }
            set
            {
                // As with the radius, assigning a color equal to the current one returns before
                // SetValue, so no notification is raised.
                if (CurvedBackgroundColor == value)
                    return;

                SetValue(CurvedBackgroundColorProperty, value);
                OnPropertyChanged(nameof(CurvedBackgroundColor));
            }
        }
        public Color BorderColor
        {
            get
            {
                return ((Color)(GetValue(BorderColorProperty)));
            }
            set
            {
                if (BorderColor == value)
                    return;

                SetValue(BorderColorProperty, value);
                OnPropertyChanged(nameof(BorderColor));
            }
        }
    }
}
