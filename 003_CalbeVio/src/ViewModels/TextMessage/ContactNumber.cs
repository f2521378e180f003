/*
 * Plain data holder pairing two settable strings, Value and Key, without logic.
 */
namespace CalbeVio.ViewModels.TextMessage
{
    public class ContactNumber
    {
        public string Value { get; set; }

        public string Key { get; set; }
    }
}
