namespace Torlatix.Connectors.Dms.Models
{
	/// <summary>
	/// A field of decimal numbers.
	/// </summary>
	public class DecimalField : TypedField<decimal>
	{
		public int Precision { get; set; }

		public int Scale { get; set; }
	}
}
