using System.Collections.Generic;

namespace ZENSATIA.Ubiquity.Network
{
    #region EC: Chat

    #region EC_ChatMessage

    /// <summary>
    /// Send a chat message
    /// </summary>
    [ProtocolStruct()]
    internal struct ECChatMessage
    {
        /// <summary>
        /// The message text followed by the sender's name.
        /// </summary>
        [StructField(0)]
        public string Message;
        [StructField(1)]
        public string Username;
    }

    #endregion EC_ChatMessage

    #region EC_ChatParticipants

    /// <summary>
    /// List of chat participants
    /// </summary>
    [ProtocolStruct()]
    internal struct ECChatParticipants
    {
        /// <summary>
        /// Participant names.
        /// </summary>
        [StructField(0)]
        public List<string> Participants;   // List of string
    }

    #endregion EC_ChatParticipants

    #endregion EC: Chat
}
