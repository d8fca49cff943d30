/*
 * A request of two ints, and a reply that repeats RequestID and ConnectionID at indexes 0 and 1
 * and then adds a comment.
 */
namespace ZENSATIA.Ubiquity.Network
{
    [ProtocolStruct]
    internal struct ECAdditionalConnectionInfoReply
    {
        [StructField(0)]
        public int RequestID;

        [StructField(1)]
        public int ConnectionID;

        [StructField(2)]
        public string Comment;
    }

    [ProtocolStruct]
    internal struct ECAdditionalConnectionInfoRequest
    {
        [StructField(0)]
        public int RequestID;

        [StructField(1)]
        public int ConnectionID;
    }
}
