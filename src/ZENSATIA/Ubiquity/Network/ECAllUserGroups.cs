/*
 * A request with two bool flags for users and groups, and a reply holding one untyped ArrayList.
 */
using System.Collections;

namespace ZENSATIA.Ubiquity.Network
{
    [ProtocolStruct]
    internal struct ECAllUserGroupsReply
    {
        [StructField(0)]
        public ArrayList List;
    }

    [ProtocolStruct]
    internal struct ECAllUserGroupsRequest
    {
        [StructField(0)]
        public bool Users;
        [StructField(1)]
        public bool Groups;
    }
}
