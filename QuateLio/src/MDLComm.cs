namespace QuateLio
{
    /// <summary>
    /// The main form's downloader (see IMainForm.Downloader). Nothing calls on it; it only gives
    /// the interface its type.
    /// </summary>
    public class MDLComm
    {
    }
}
