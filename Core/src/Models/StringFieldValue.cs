/*
 * Field value holding string values; behaviour comes from FieldValue<T>.
 */
namespace Torlatix.Connectors.Dms.Models
{
	public class StringFieldValue : FieldValue<string>
	{
	}
}
