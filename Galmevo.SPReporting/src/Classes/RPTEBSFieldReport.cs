namespace Galmevo.SPReporting.Classes
{
    /// <summary>
    /// One logger of the electronic blast's field report: its design (detonators, wire lengths) and what was
    /// measured when logging (1), at the final check (2) and at firing (3).
    /// </summary>
    public class RPTEBSFieldReport
    {
        public int ID { get; set; }
        public string LoggerId { get; set; }
        public int DesignDets { get; set; }
        public string DesignDetsStr { get; set; }
        public int ActualDets { get; set; }
        public double Harness { get; set; }
        public double LeadInWireLength { get; set; }
        public string Time1 { get; set; }
        public int Errors1 { get; set; }
        public double Leakage1 { get; set; }
        public string Time2 { get; set; }
        public int Errors2 { get; set; }
        public double Leakage2 { get; set; }
        public int Errors3 { get; set; }
        public double Current { get; set; }
    }
}
