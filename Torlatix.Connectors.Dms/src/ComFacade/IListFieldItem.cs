/*
 * One named choice of a list field, exposed to COM.
 */
using System.Runtime.InteropServices;

namespace Torlatix.Connectors.Dms.ComFacade
{
	[InterfaceType(ComInterfaceType.InterfaceIsDual)]
	[ComVisible(true)]
	public interface IListFieldItem
	{
		string Name { get; set; }
	}
}
