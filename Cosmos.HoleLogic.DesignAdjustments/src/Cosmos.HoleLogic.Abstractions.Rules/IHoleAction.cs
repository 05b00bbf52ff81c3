namespace Cosmos.HoleLogic.Abstractions.Rules
{
    /// <summary>
    /// A change that a design-adjustment rule makes to one hole, applied in order of precedence.
    /// </summary>
    public interface IHoleAction
    {
        string Name { get; }

        HoleActionPrecedence Precedence { get; }

        void Apply(DesignAdjustmentsHole designAdjustmentsHole, PlanSettings planSettings, LogicProductSet logicProductSet);

        bool Validate(LogicProductSet logicProductSet, out string errorMessage);

        IHoleAction DeepCopy();
    }
}
