/*
 * Field value holding bool values; behaviour comes from FieldValue<T>.
 */
namespace Torlatix.Connectors.Dms.Models
{
	public class BooleanFieldValue : FieldValue<bool>
	{
	}
}
