using System;
using System.Net;

namespace CalsaRix
{
    /// <summary>
    /// An IPv4 address as the socket and packet classes pass it around.
    /// </summary>
    public class Ip
    {
        private readonly IPAddress address;

        /// <summary>
        /// Dotted quad; a blank or empty string is taken as 0.0.0.0.
        /// </summary>
        public Ip(string dotted)
        {
            address = string.IsNullOrWhiteSpace(dotted) ? IPAddress.Any : IPAddress.Parse(dotted.Trim());
        }

        /// <summary>
        /// Host order value: the first octet is the most significant byte.
        /// </summary>
        public Ip(uint hostOrder)
        {
            address = new IPAddress(BitConverter.GetBytes(Util.Htonl(hostOrder)));
        }

        public IPAddress IPAddress
        {
            get { return address; }
        }

        /// <summary>
        /// The four bytes in network order.
        /// </summary>
        public byte[] Data
        {
            get { return address.GetAddressBytes(); }
        }

        public override string ToString()
        {
            return address.ToString();
        }
    }
}
