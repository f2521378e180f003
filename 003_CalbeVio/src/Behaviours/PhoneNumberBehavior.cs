/*
 * Filters phone-number input on an ImageEntry through one static TextChanged handler, subscribed
 * on attach and removed on detach, which rewrites the entry's Text from NewTextValue.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NLog;
using CalbeVio.CustomControls;
using Xamarin.Forms;

namespace CalbeVio.Behaviours
{
    /// <summary>
    /// Keeps the entry to at most 10 digits. Non-digits are removed, and an 11th character removes
    /// the last character.
    /// </summary>
    public class PhoneNumberBehavior : Behavior<ImageEntry>
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        protected override void OnAttachedTo(ImageEntry entry)
        {
            entry.TextChanged += OnEntryTextChanged;
            base.OnAttachedTo(entry);
        }

        protected override void OnDetachingFrom(ImageEntry entry)
        {
            entry.TextChanged -= OnEntryTextChanged;
            base.OnDetachingFrom(entry);
        }

        private static void OnEntryTextChanged(object sender, TextChangedEventArgs args)
        {
            bool numeric = false;
            try
            {
                // Null, empty or whitespace-only text is left as it is.
                if (!string.IsNullOrWhiteSpace(args.NewTextValue))
                {
                    // Worked cases: "12a3" is not all digits, so its digits "123" are kept.
                    // "12345678901" is all digits but longer than 10, so its last character is
                    // removed to give "1234567890". Valid input is assigned back unchanged.
                    numeric = args.NewTextValue.ToCharArray().All(x => char.IsDigit(x));
                    numeric = numeric && !(args.NewTextValue.Length > 10);
                    string digits = new string(args.NewTextValue.Where(x => char.IsDigit(x)).ToArray());
                    ((ImageEntry)sender).Text = numeric ? args.NewTextValue : (digits.Length == args.NewTextValue.Length ? args.NewTextValue.Remove(args.NewTextValue.Length - 1) : digits);
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }
    }
}
