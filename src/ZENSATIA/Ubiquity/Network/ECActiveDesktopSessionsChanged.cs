/*
 * A message whose only field is a list of ECDesktopSession entries, marked as protocol field 0.
 */
using System.Collections.Generic;

namespace ZENSATIA.Ubiquity.Network
{
    #region EC: Info about remote desktop sessions

    #region EC_ActiveDesktopSessionsChanged

    /// <summary>
    /// Notify operator of remote desktop sessions changes
    /// </summary>
    [ProtocolStruct]
    internal struct ECActiveDesktopSessionsChanged
    {
        [StructField(0)]
        public List<ECDesktopSession> Sessions;
    }

    #endregion EC_ActiveDesktopSessionsChanged

    #endregion EC: Info about remote desktop sessions
}
