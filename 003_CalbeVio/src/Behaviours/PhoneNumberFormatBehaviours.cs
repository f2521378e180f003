/*
 * Reformats an ImageEntry's text as a phone number on every TextChanged. It passes the current
 * Text through formatPhoneNumber and assigns the result back. Formatted text yields the same
 * digits, so the repeat call produces the same string.
 */
using NLog;
using System;
using System.Text.RegularExpressions;
using CalbeVio.CustomControls;
using Xamarin.Forms;

namespace CalbeVio.Behaviours
{
    internal class PhoneNumberFormatBehaviours : Behavior<ImageEntry>
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        protected override void OnAttachedTo(ImageEntry entry)
        {
            entry.TextChanged += onTextChanged;
            base.OnAttachedTo(entry);
        }

        protected override void OnDetachingFrom(ImageEntry entry)
        {
            entry.TextChanged -= onTextChanged;
            base.OnDetachingFrom(entry);
        }


        void onTextChanged(object sender, TextChangedEventArgs args)
        {
            ImageEntry behavior = (ImageEntry)sender;
            behavior.Text = formatPhoneNumber(behavior.Text);
        }

        private string formatPhoneNumber(string input)
        {
            try
            {
                // Text made only of letters and spaces is returned untouched. Any other text keeps
                // only its digits, so letters mixed with digits are dropped.
                Regex format = new Regex("^[a-zA-Z ]+$"); // Contains only characters?
                if (format.Match(input).Success)
                    return input;

                Regex digitsOnly = new Regex(@"[^\d]");
                string cleanedInput = digitsOnly.Replace(input, "");
                // By digit count: "12" stays "12", "1234567" becomes "123-4567", "1234567890"
                // becomes "(123) 456-7890", and 11 or more digits are returned bare.
                if (cleanedInput.Length <= 3)
                    return cleanedInput;
                else if (cleanedInput.Length <= 7)
                    return cleanedInput.Substring(0, 3) + "-" + cleanedInput.Substring(3);
                else if (cleanedInput.Length <= 10)
                    return "(" + cleanedInput.Substring(0, 3) + ") " + cleanedInput.Substring(3, 3) + "-" + cleanedInput.Substring(6);
                else
                    return cleanedInput;
            }
            catch (Exception ex)
            {
                // A null input makes Match throw, so it ends up here and null is returned.
                Logger.Error(ex);
                return input;
            }

        }
    }
}
