/*
 * One mapping line from a source document field to a repository field.
 */
using System.Runtime.InteropServices;

namespace Torlatix.Connectors.Dms.ComFacade
{
	[InterfaceType(ComInterfaceType.InterfaceIsDual)]
	[ComVisible(true)]
	public interface IFieldPair
	{
		string VeldaniaField { get; set; }

		string DmsField { get; set; }
	}
}
