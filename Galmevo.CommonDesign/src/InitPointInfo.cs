namespace Galmevo.CommonDesign
{
    /// <summary>
    /// The timing of one initiation point of a hole, filled by BaseHole.CalcInholeTiming from the
    /// point's selector: its depth, primer weight, nominal and mean firing times with their
    /// variance, and the charge it belongs to.
    /// </summary>
    public class InitPointInfo
    {
        public InitiationPoint InitPt;
        public double Depth;
        public double PrimerWeight;
        public bool Safety;
        public bool EBS;
        public bool CordInit;
        public bool AutoTime;
        public uint IkonID;
        public int ChargeIndex = -1;
        public string DelayNum = "";
        public double NomTime;
        public double MeanTime;
        public double Variance;
    }
}
