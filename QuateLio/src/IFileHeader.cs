/*
 * Describes file header metadata: text fields, an integer revision and a thumbnail byte array.
 * ApplicationVersion is read-only.
 */
namespace QuateLio
{
	public interface IFileHeader
	{
		string Title
		{
			get;
			set;
		}
		string Author
		{
			get;
			set;
		}
		string Description
		{
			get;
			set;
		}
		string FileVersion
		{
			get;
			set;
		}
		string ApplicationName
		{
			get;
			set;
		}
		string ApplicationVersion
		{
			get;
		}
		int Revision
		{
			get;
			set;
		}
		byte[] Thumbnail
		{
			get;
			set;
		}

	}
}
