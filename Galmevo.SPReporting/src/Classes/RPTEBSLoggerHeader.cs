namespace Galmevo.SPReporting.Classes
{
    /// <summary>The logger a logger report is of: its identity, mode and what it logged.</summary>
    public class RPTEBSLoggerHeader
    {
        public string LoggerID { get; set; }
        public string LoggerSerial { get; set; }
        public string Descr1 { get; set; }
        public string Descr2 { get; set; }
        public string Mode { get; set; }
        public string Firmware { get; set; }
        public string Fired { get; set; }
        public double Current { get; set; }
        public double HarnessLen { get; set; }
        public int NumDets { get; set; }
        public int NumLogDets { get; set; }
        public int MissingDets { get; set; }
    }
}
