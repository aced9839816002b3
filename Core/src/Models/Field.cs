namespace Torlatix.Connectors.Dms.Models
{
	/// <summary>
	/// A field of a metadata template. TypeName is the model's own type name.
	/// </summary>
	public abstract class Field : Entity
	{
		public string Name { get; set; }

		public string Description { get; set; }

		public bool IsRequired { get; set; }

		public bool IsMultiValue { get; set; }

		public string TypeName { get { return GetType().Name; } }
	}
}
