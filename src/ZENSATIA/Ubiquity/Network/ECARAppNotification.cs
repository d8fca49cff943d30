namespace ZENSATIA.Ubiquity.Network
{
    /// <summary>
    /// The values start at 1.
    /// </summary>
    internal enum ECARAppNotificationMessage
    {
        SurfaceNotDetected = 1,
    }

    #region EC_ARAppNotification

    /// <summary>
    /// A notification sent from the AR app.
    /// StructField indexes fix the wire order of fields, not their declaration order; existing
    /// indexes must not change.
    /// </summary>
    [ProtocolStruct]
    internal struct ECARAppNotification
    {
        [StructField(0)]
        public ECARAppNotificationMessage Notification;
    }

    #endregion EC_ARAppNotification
}
