namespace ZENSATIA.Ubiquity.Network
{
    /// <summary>
    /// Freezed is 1.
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
