namespace Torlatix.Connectors.Dms.Models
{
	/// <summary>
	/// A field of signed 64-bit integers.
	/// </summary>
	public class Int64Field : TypedField<long>
	{
	}
}
