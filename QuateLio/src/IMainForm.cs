/*
 * Exposes a write-only Status string and a read-only MDLComm Downloader.
 */
#region Using
#endregion

#pragma warning disable CS1591

namespace QuateLio
{
	#region IMainForm Interface
	public interface IMainForm
	{
		string Status { set; }
		MDLComm Downloader { get; }
	}
	#endregion
}
