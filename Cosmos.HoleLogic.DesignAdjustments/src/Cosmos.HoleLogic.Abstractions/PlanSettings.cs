namespace Cosmos.HoleLogic.Abstractions
{
    /// <summary>
    /// Settings of the plan that every hole action is handed; a design change needs none of them.
    /// </summary>
    public class PlanSettings
    {
    }
}
