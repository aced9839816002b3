namespace Torlatix.Connectors.Dms.Models
{
	/// <summary>
	/// A document that an export created in the DMS.
	/// </summary>
	public class File : Entity
	{
		public string Path { get; set; }

		public string Url { get; set; }
	}
}
