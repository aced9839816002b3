namespace Torlatix.Connectors.Dms.Models
{
	/// <summary>
	/// One file of a document: its bytes and MIME type.
	/// </summary>
	public class FileContent
	{
		public byte[] Data { get; set; }

		public string MimeType { get; set; }
	}
}
