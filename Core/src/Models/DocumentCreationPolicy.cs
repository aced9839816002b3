using Torlatix.Connectors.Dms.ComFacade;

namespace Torlatix.Connectors.Dms.Models
{
	/// <summary>
	/// What the connector does when a document of the same name exists.
	/// </summary>
	public class DocumentCreationPolicy : Value
	{
		public NameConflictResolution NameConflictResolution { get; set; }
	}
}
