namespace Torlatix.Connectors.Dms.Models
{
	/// <summary>
	/// One choice of a list field.
	/// </summary>
	public class ListFieldItem : Value
	{
		public string Name { get; set; }
	}
}
