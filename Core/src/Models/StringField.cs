namespace Torlatix.Connectors.Dms.Models
{
	/// <summary>
	/// A field of text.
	/// </summary>
	public class StringField : TypedField<string>
	{
		public int Length { get; set; }
	}
}
