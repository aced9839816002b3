namespace Torlatix.Connectors.Dms.Models
{
	/// <summary>
	/// A field of true or false values.
	/// </summary>
	public class BooleanField : TypedField<bool>
	{
	}
}
