/*
 * A request holding a list of int device ids, and a reply holding one result code where Success is
 * 0 and Error is 1.
 */
using System.Collections.Generic;

namespace ZENSATIA.Ubiquity.Network
{
    internal enum ECAbortScheduleUpdateResultCode
    {
        Success = 0,
        Error = 1
    }

    [ProtocolStruct]
    internal struct ECAbortScheduledUpdate
    {
        [StructField(0)]
        public List<int> Devices;
    }

    [ProtocolStruct]
    internal struct ECAbortScheduledUpdateReply
    {
        [StructField(0)]
        public ECAbortScheduleUpdateResultCode Result;
    }
}
