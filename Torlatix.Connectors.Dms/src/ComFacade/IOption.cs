/*
 * A repository-specific option, given as a name with a value of any type.
 */
using System.Runtime.InteropServices;

namespace Torlatix.Connectors.Dms.ComFacade
{
	[InterfaceType(ComInterfaceType.InterfaceIsDual)]
	[ComVisible(true)]
	public interface IOption
	{
		string Name { get; set; }

		object Value { get; set; }
	}
}
