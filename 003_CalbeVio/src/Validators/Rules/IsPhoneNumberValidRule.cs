using System;
using CalbeVio.Helper;
using CalbeVio.Validators.ValidatorInterface;
using PhoneNumbers;

namespace CalbeVio.Validators.Rules
{
    /// <summary>
    /// Passes a phone number that is valid when dialled from the app's region
    /// (AppSettings.DialingFromRegion). Empty text or text that does not parse fails.
    /// </summary>
    public class IsPhoneNumberValidRule<T> : IValidationRule<T>
    {
        public String ValidationMessage { get; set; }

        public Boolean Check(T value)
        {
            string number = value as string;
            if (string.IsNullOrWhiteSpace(number))
                return false;

            try
            {
                PhoneNumber oPhoneNumber = PhoneNumbersFormat.oPhoneNumberUtil.Parse(number, AppSettings.DialingFromRegion);
                return PhoneNumbersFormat.oPhoneNumberUtil.IsValidNumber(oPhoneNumber);
            }
            catch (NumberParseException)
            {
                return false;
            }
        }
    }
}
