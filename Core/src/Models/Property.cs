namespace Torlatix.Connectors.Dms.Models
{
	/// <summary>
	/// A named batch property.
	/// </summary>
	public class Property
	{
		public string Name { get; set; }

		public string Value { get; set; }
	}
}
