using System;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;

namespace ASM970.Lib.ResolveHost
{
    /// <summary>
    /// Resolves a host name to the address that a browser is pointed at.
    /// </summary>
    public class ClsResolveHostName
    {
        /// <summary>
        /// Gives the first IPv4 address of host as text. False when the name can't be resolved
        /// within timeoutMs or has no IPv4 address; address is then left as it was.
        /// </summary>
        public bool ResolveHostName(string host, int timeoutMs, ref string address)
        {
            try
            {
                Task<IPAddress[]> lookup = Dns.GetHostAddressesAsync(host);
                if (!lookup.Wait(timeoutMs))
                {
                    return false;
                }
                foreach (IPAddress ipa in lookup.Result)
                {
                    if (ipa.AddressFamily == AddressFamily.InterNetwork)
                    {
                        address = ipa.ToString();
                        return true;
                    }
                }
            }
            catch
            {
            }
            return false;
        }
    }
}
