using CalbeVio.Helper;
using PhoneNumbers;
using Xunit;

namespace CalbeVio.Tests
{
    public class PhoneNumbersFormatTests
    {
        [Fact]
        public void E164_number_from_a_national_number_and_a_lower_case_region()
        {
            Assert.Equal("+12025550123", PhoneNumbersFormat.GetE164Number(" 2025550123 ", "us"));
        }

        [Fact]
        public void Impossible_or_empty_input_comes_back_trimmed()
        {
            Assert.Equal("12", PhoneNumbersFormat.GetE164Number(" 12 ", "US"));
            Assert.Equal("2025550123", PhoneNumbersFormat.GetE164Number("2025550123", ""));
            Assert.Equal("", PhoneNumbersFormat.GetE164Number(null, "US"));
        }

        [Fact]
        public void The_caller_chooses_the_format()
        {
            Assert.Equal("(202) 555-0123", PhoneNumbersFormat.GetFormattedNumber("+12025550123", "US", PhoneNumberFormat.NATIONAL));
        }
    }
}
