/*
 * Base of the repository objects exposed to COM; it carries only their identifier.
 */
using System.Runtime.InteropServices;

namespace Torlatix.Connectors.Dms.ComFacade
{
	[InterfaceType(ComInterfaceType.InterfaceIsDual)]
	[ComVisible(true)]
	public interface IEntity
	{
		string Id { get; set; }
	}
}
