namespace Torlatix.Connectors.Dms.Models
{
	/// <summary>
	/// The value or values of one named field of a document or contact.
	/// </summary>
	public abstract class FieldValue
	{
		public string Name { get; set; }

		/// <summary>
		/// The one value, or an object[] when there are several; null when there is none.
		/// </summary>
		public abstract object ValuesAsObject { get; }

		/// <summary>
		/// Appends the values of another field value of the same type.
		/// </summary>
		public abstract void Add(FieldValue other);

		public override string ToString()
		{
			var values = ValuesAsObject as object[];
			return Name + " = " + (values == null ? ValuesAsObject : string.Join("; ", values));
		}
	}
}
