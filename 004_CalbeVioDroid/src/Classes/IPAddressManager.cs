/*
 * Returns as text the first address that DNS gives for the device's own host name. It returns null
 * when the lookup throws or yields no usable first entry.
 */
using System;
using System.Net;
using NLog;
using CalbeVio.Interfaces;

namespace CalbeVio.Droid.Classes
{
    class IPAddressManager : IIPAddressManager
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        public string GetIPAddress()
        {
            try
            {
                IPAddress[] IP = Dns.GetHostAddresses(Dns.GetHostName());
                // Only the first entry is used, so whether an IPv4 or IPv6 address comes back
                // depends on resolver order.
                if (IP != null && IP[0] != null)
                {
                    return IP[0].ToString();
                }
                return null;
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
                return null;
            }
        }

    }
}
