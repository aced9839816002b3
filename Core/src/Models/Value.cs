namespace Torlatix.Connectors.Dms.Models
{
	/// <summary>
	/// Base of the models that have no identity of their own.
	/// </summary>
	public class Value
	{
	}
}
