/*
 * Field value holding decimal values; behaviour comes from FieldValue<T>.
 */
namespace Torlatix.Connectors.Dms.Models
{
	public class DecimalFieldValue : FieldValue<decimal>
	{
	}
}
