namespace Cosmos.HoleLogic.Abstractions
{
    /// <summary>
    /// A charge of a hole's design: its horizons and the depths of its initiator positions.
    /// </summary>
    public class DesignAdjustmentsChargeDesign
    {
        public int Number { get; set; }

        public decimal BottomHorizon { get; set; }

        public decimal TopHorizon { get; set; }

        public decimal PositionTopDepth { get; set; }

        public decimal PositionMiddleDepth { get; set; }

        public decimal PositionBottomDepth { get; set; }
    }
}
