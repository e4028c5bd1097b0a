/*
 * Computes the standard reflected CRC-32 (polynomial 0xEDB88320) of a byte array. The constructor
 * fills a 256-entry lookup table, and ComputeChecksum uses it to process one input byte per step.
 */
using System;
using System.Text;

namespace test
{
    public class Crc32
    {
        uint[] table;

        /// <summary>
        /// The register starts with all bits set and is inverted at the end, so an empty array
        /// returns ~0xffffffff, which is 0.
        /// </summary>
        public uint ComputeChecksum(byte[] bytes)
        {
            uint crc = 0xffffffff;
            for (int i = 0; i < bytes.Length; ++i)
            {
                byte index = (byte)(((crc) & 0xff) ^ bytes[i]);
                crc = (uint)((crc >> 8) ^ table[index]);
            }
            return ~crc;
        }
        
        public byte[] ComputeChecksumBytes(byte[] bytes)
        {
            // The four bytes come in the platform's byte order, as BitConverter gives them.
            return BitConverter.GetBytes(ComputeChecksum(bytes));
        }

        public Crc32()
        {
            uint poly = 0xedb88320;
            table = new uint[256];
            uint temp = 0;
            for (uint i = 0; i < table.Length; ++i)
            {
                temp = i;
                // Entry i is the CRC of the single byte i. It takes eight shifts, and the
                // polynomial is XORed in whenever the bit shifted out is 1.
                for (int j = 8; j > 0; --j)
                {
                    if ((temp & 1) == 1)
                    {
                        temp = (uint)((temp >> 1) ^ poly);
                    }
                    else
                    {
                        temp >>= 1;
                    }
                }
                table[i] = temp;
            }
        }

    }
}
