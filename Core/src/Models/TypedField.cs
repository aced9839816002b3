namespace Torlatix.Connectors.Dms.Models
{
	/// <summary>
	/// A field whose values are of type T.
	/// </summary>
	public abstract class TypedField<T> : Field
	{
		public T DefaultValue { get; set; }
	}
}
