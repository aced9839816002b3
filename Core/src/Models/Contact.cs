using System.Collections.Generic;

namespace Torlatix.Connectors.Dms.Models
{
	/// <summary>
	/// A contact imported from the DMS: its field values.
	/// </summary>
	public class Contact
	{
		public ICollection<FieldValue> Fields { get; set; } = new List<FieldValue>();
	}
}
