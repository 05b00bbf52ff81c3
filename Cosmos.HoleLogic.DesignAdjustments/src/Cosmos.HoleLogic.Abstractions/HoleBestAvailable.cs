namespace Cosmos.HoleLogic.Abstractions
{
    /// <summary>
    /// The best available measures of a hole (surveyed, else drilled, else designed): length in m,
    /// diameter in mm.
    /// </summary>
    public class HoleBestAvailable
    {
        public decimal Angle { get; set; }

        public bool Breakthrough { get; set; }

        public decimal Collar { get; set; }

        public decimal Diameter { get; set; }

        public decimal Length { get; set; }
    }
}
