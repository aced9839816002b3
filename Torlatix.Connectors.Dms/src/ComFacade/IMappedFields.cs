/*
 * The field pairs of an export and the repository metadata template that they target.
 */
using System.Runtime.InteropServices;

namespace Torlatix.Connectors.Dms.ComFacade
{
	[InterfaceType(ComInterfaceType.InterfaceIsDual)]
	[ComVisible(true)]
	public interface IMappedFields
	{
		IFieldPair[] FieldPairs { get; set; }

		IMetadataTemplate DmsMetadataTemplate { get; }
	}
}
