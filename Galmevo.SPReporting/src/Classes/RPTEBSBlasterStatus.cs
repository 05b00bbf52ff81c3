namespace Galmevo.SPReporting.Classes
{
    /// <summary>The status the blaster reported, for the blaster status report.</summary>
    public class RPTEBSBlasterStatus
    {
        public string Status { get; set; }
    }
}
