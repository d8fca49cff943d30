namespace ZENSATIA.Ubiquity.Network
{
    /// <summary>
    /// Freezed is 1.
    /// Protocol values are sent as numbers, so existing members must keep their values.
    /// </summary>
    internal enum ARAppSceneMode
    {
        Live = 0,
        Freezed
    }

    /// <summary>
    /// The drawing tool chosen in the AR app.
    /// </summary>
    internal enum ARDrawingTool
    {
        Arrow = 0,
        Freehand,
        Text
    }
}
