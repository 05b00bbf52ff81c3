namespace Cosmos.HoleLogic.Abstractions
{
    /// <summary>
    /// Where in a charge an initiator sits (see the charge design's position depths).
    /// </summary>
    public enum InitiatorPosition
    {
        Bottom,
        Middle,
        Top
    }
}
