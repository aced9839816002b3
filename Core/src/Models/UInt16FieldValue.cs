/*
 * Field value holding ushort values; behaviour comes from FieldValue<T>.
 */
namespace Torlatix.Connectors.Dms.Models
{
	public class UInt16FieldValue : FieldValue<ushort>
	{
	}
}
