using System.Collections.Generic;

namespace Torlatix.Connectors.Dms.Models
{
	/// <summary>
	/// A field whose values are chosen from Items.
	/// </summary>
	public class ListField : Field
	{
		public ICollection<ListFieldItem> Items { get; set; } = new List<ListFieldItem>();
	}
}
