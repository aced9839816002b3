namespace Torlatix.Connectors.Dms.Models
{
	/// <summary>
	/// A metadata template (document class) of the DMS.
	/// </summary>
	public class MetadataTemplate : Entity
	{
		public string Name { get; set; }
	}
}
