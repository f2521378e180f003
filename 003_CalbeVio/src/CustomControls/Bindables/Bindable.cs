using Xamarin.Forms;

namespace CalbeVio.CustomControls.Bindables
{
    /// <summary>
    /// Creates the bindable properties of the custom controls. They are OneWay: values flow from
    /// bindings and styles into the control, which renderers then read.
    /// </summary>
    public static class Bindable
    {
        public static BindableProperty Create<TDeclaringType, TReturnType>(string propertyName,
                                                                           TReturnType defaultValue,
                                                                           BindableProperty.BindingPropertyChangedDelegate propertyChanged = null)
        {
            return BindableProperty.Create(propertyName: propertyName,
                                           returnType: typeof(TReturnType),
                                           declaringType: typeof(TDeclaringType),
                                           defaultValue: defaultValue,
                                           defaultBindingMode: BindingMode.OneWay,
                                           propertyChanged: propertyChanged);
        }
    }
}
