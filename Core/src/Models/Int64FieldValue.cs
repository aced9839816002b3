/*
 * Field value holding long values; behaviour comes from FieldValue<T>.
 */
namespace Torlatix.Connectors.Dms.Models
{
	public class Int64FieldValue : FieldValue<long>
	{
	}
}
