using System.Text.RegularExpressions;

namespace CalbeVio.Validators
{
    /// <summary>
    /// Tells whether a whole text is a web address or an e-mail address (a text with other words
    /// around the address is neither).
    /// </summary>
    public static class URLOrEmailValidator
    {
        /// <summary>
        /// An http(s) address, or one starting with "www.", whose host has a dot, e.g.
        /// "https://example.com/a?b=1" or "www.example.com".
        /// </summary>
        private static readonly Regex UrlRegex = new Regex(@"^(https?://|www\.)[^\s/?#]+\.[^\s/?#]+([/?#]\S*)?$", RegexOptions.IgnoreCase);

        /// <summary>
        /// The address form Utilities.isValidEmail accepts.
        /// </summary>
        private static readonly Regex EmailRegex = new Regex(@"\A(?:[a-z0-9!#$%&'*+/=?^_`{|}~-]+(?:\.[a-z0-9!#$%&'*+/=?^_`{|}~-]+)*@(?:[a-z0-9](?:[a-z0-9-]*[a-z0-9])?\.)+[a-z0-9](?:[a-z0-9-]*[a-z0-9])?)\Z", RegexOptions.IgnoreCase);

        public static bool IsValidUrl(string text)
        {
            return !string.IsNullOrEmpty(text) && UrlRegex.IsMatch(text);
        }

        public static bool IsValidEmail(string text)
        {
            return !string.IsNullOrEmpty(text) && EmailRegex.IsMatch(text);
        }
    }
}
