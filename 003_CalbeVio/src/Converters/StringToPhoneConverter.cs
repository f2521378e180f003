namespace CalbeVio.Converters
{
    /// <summary>
    /// The phone number formatter of CalbeVio.Convertors, under the namespace the Views'
    /// converter groups import.
    /// </summary>
    public class StringToPhoneConverter : Convertors.StringToPhoneConverter
    {
    }
}
