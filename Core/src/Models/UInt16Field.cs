namespace Torlatix.Connectors.Dms.Models
{
	/// <summary>
	/// A field of unsigned 16-bit integers.
	/// </summary>
	public class UInt16Field : TypedField<ushort>
	{
	}
}
