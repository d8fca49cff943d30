/*
 * Reads a Payload2 DateTime field: one byte is skipped, then eight bytes of ticks are read. When
 * offset is already at count, the value is Protocol.UnsetDate and offset is left unchanged.
 */
using System;

namespace ZENSATIA.Ubiquity.Network
{
    internal partial class Payload2
    {
        private static partial class ReadHelpers
        {
            /// <summary>
            /// A DateTime travels as its ticks, as WriteHelpers writes it.
            /// </summary>
            private static void UnSerialize(byte[] data, ref int offset, int count, out DateTime value)
            {
                value = Protocol.UnsetDate;
                if (offset < count)
                {
                    // For example, with offset 10 the ticks are read from bytes 11 to 18 and
                    // offset ends at 19.
                    offset++;
                    value = new DateTime(BitConverter.ToInt64(data, offset));
                    offset += 8;
                }
            }
        }
    }
}
