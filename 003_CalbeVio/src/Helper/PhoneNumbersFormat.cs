/*
 * Normalizes phone numbers with the PhoneNumbers library: GetE164Number always produces E.164,
 * while GetFormattedNumber lets the caller pick the format. Both share one PhoneNumberUtil
 * instance and the same fallbacks, returning the trimmed input whenever the number cannot be
 * formatted.
 */
using NLog;
using PhoneNumbers;
using System;

namespace CalbeVio.Helper
{
    public class PhoneNumbersFormat
    {
        private static readonly ILogger Logger = NLog.LogManager.GetCurrentClassLogger();

        public static PhoneNumberUtil oPhoneNumberUtil = PhoneNumberUtil.GetInstance();

        public static PhoneNumber oPhoneNumber = null;

        /// <summary>
        /// Example: "(650) 253-0000" with region "us" is trimmed, the region becomes "US", the
        /// number passes IsPossibleNumber and formats as "+16502530000". A null number becomes an
        /// empty string, and an empty number or region returns the trimmed number unchanged.
        /// </summary>
        public static string GetE164Number(string PhoneNumber, string DialingFromRegion)
        {
            try
            {
                PhoneNumber = PhoneNumber?.Trim() ?? "";
                DialingFromRegion = DialingFromRegion?.Trim().ToUpper() ?? "";

                if (DialingFromRegion.Length > 0 && PhoneNumber.Length > 0)
                {
                    if(oPhoneNumberUtil.IsPossibleNumber(PhoneNumber, DialingFromRegion))
                    {
                        return oPhoneNumberUtil.Format((oPhoneNumberUtil.Parse(PhoneNumber, DialingFromRegion)), PhoneNumberFormat.E164).Trim();
                    }
                    else
                    {
                        return PhoneNumber;
                    }
                }
                else
                {
                    return PhoneNumber;
                }
            }
            catch (Exception ex)
            {
                // Parse or Format failures are logged and the already-trimmed number is returned,
                // so callers never receive an exception or null.
                Logger.Error(ex);
            }

            return PhoneNumber;
        }

        /// <summary>
        /// Inside this method the name PhoneNumberFormat refers to the parameter, not the enum
        /// type.
        /// </summary>
        public static string GetFormattedNumber(string PhoneNumber, string DialingFromRegion, PhoneNumberFormat PhoneNumberFormat)
        {
            try
            {
                PhoneNumber = PhoneNumber?.Trim() ?? "";
                DialingFromRegion = DialingFromRegion?.Trim().ToUpper() ?? "";

                if (DialingFromRegion.Length > 0 && PhoneNumber.Length > 0)
                {
                    if (oPhoneNumberUtil.IsPossibleNumber(PhoneNumber, DialingFromRegion))
                    {
                        return oPhoneNumberUtil.Format((oPhoneNumberUtil.Parse(PhoneNumber, DialingFromRegion)), PhoneNumberFormat).Trim();
                    }
                    else
                    {
                        return PhoneNumber;
                    }
                }
                else
                {
                    return PhoneNumber;
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }

            return PhoneNumber;
        }
    }
}
