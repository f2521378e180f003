using System;
using System.Text;
using Newtonsoft.Json.Linq;
using NLog;

namespace CalbeVio.Helper
{
    /// <summary>
    /// Reads JSON Web Tokens.
    /// </summary>
    public static class JWTService
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// UTC time at which the token expires: the "exp" claim (seconds since 1970) of its payload.
        /// DateTime.MinValue (already expired) when the token cannot be read.
        /// </summary>
        public static DateTime GetExpiryTimestamp(string jwt)
        {
            try
            {
                string Payload = jwt.Split('.')[1].Replace('-', '+').Replace('_', '/');
                Payload = Payload.PadRight(Payload.Length + (4 - Payload.Length % 4) % 4, '=');
                JObject Claims = JObject.Parse(Encoding.UTF8.GetString(Convert.FromBase64String(Payload)));
                return DateTimeOffset.FromUnixTimeSeconds(Claims.Value<long>("exp")).UtcDateTime;
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
            return DateTime.MinValue;
        }
    }
}
