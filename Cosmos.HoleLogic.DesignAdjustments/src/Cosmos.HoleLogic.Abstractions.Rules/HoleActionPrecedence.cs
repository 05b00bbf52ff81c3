namespace Cosmos.HoleLogic.Abstractions.Rules
{
    /// <summary>
    /// The order in which hole actions are applied.
    /// </summary>
    public enum HoleActionPrecedence
    {
        Low = 0
    }
}
