/*
 * Holds a six-byte hardware address, built from text or a byte buffer, and compares addresses by
 * the uppercase dash-separated hex text that ToString produces, so equal bytes hash and compare
 * alike.
 */
namespace CalsaRix
{
    using System;

    public class Mac
    {
        private byte[] ucaryMacAddress;

        public Mac(string mac_str)
        {
            this.ucaryMacAddress = new byte[6];
            for (int i = 0; i < 6; i++)
            {
                // Reads two hex digits every three characters, so "00-1A-2B-3C-4D-5E" uses offsets
                // 0, 3 to 15; separators are skipped unchecked, and text under 17 characters
                // throws.
                this.ucaryMacAddress[i] = (byte) Convert.ToInt32(mac_str.Substring(i * 3, 2), 0x10);
            }
        }

        public Mac(byte[] buf)
        {
            this.ucaryMacAddress = new byte[6];
            for (int i = 0; i < 6; i++)
            {
                // Only the first six bytes are copied; a shorter buffer throws.
                this.ucaryMacAddress[i] = buf[i];
            }
        }

        public override bool Equals(object obj)
        {
            // A non-Mac becomes null, which never equals this instance.
            return this == obj as Mac;
        }

        public byte[] GetBytes()
        {
            // Hands out the internal array itself, so writes through it change this address and
            // its hash.
            return this.ucaryMacAddress;
        }

        public override int GetHashCode()
        {
            return this.ToString().GetHashCode();
        }

        public static bool operator ==(Mac a, Mac b)
        {
            // Compares by text, so equal bytes match; null equals only null.
            if (ReferenceEquals(a, null) || ReferenceEquals(b, null))
            {
                return ReferenceEquals(a, b);
            }
            return (a.ToString() == b.ToString());
        }

        public static bool operator !=(Mac a, Mac b)
        {
            return !(a == b);
        }

        public override string ToString()
        {
            return string.Format("{0:X2}-{1:X2}-{2:X2}-{3:X2}-{4:X2}-{5:X2}", new object[] { this.ucaryMacAddress[0], this.ucaryMacAddress[1], this.ucaryMacAddress[2], this.ucaryMacAddress[3], this.ucaryMacAddress[4], this.ucaryMacAddress[5] });
        }
    }
}
