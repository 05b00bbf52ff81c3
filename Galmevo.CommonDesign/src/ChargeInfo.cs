namespace Galmevo.CommonDesign
{
    /// <summary>
    /// The timing of one charge of a hole (explosive decks fired together), filled by
    /// BaseHole.CalcInholeTiming: where it lies (depths in m from the collar and as fractions of
    /// the hole), what it weighs, which of the hole's initiation points fire it and when.
    /// </summary>
    public class ChargeInfo
    {
        public double StartDepth;
        public double EndDepth;
        public double MidDepth;
        public double TopLocation;
        public double MidLocation;
        public double BottomLocation;
        public double ExplWeight;
        public int Horizon;
        /// <summary>Indices into the hole's InitPoints of the first and last point in the charge; -1 for none.</summary>
        public int FirstInitPt;
        public int LastInitPt;
        public double InitiationDepth;
        public bool EBS;
        public bool CordInit;
        public string DelayNum = "";
        public int Sequence;
        public double NomInholeTime;
        public double MeanInholeTime;
        public double VarianceInholeTime;
        public double NomTime;
        public double MeanTime;
        public double VarianceTime;
    }
}
