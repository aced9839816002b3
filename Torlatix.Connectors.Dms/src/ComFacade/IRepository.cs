/*
 * A named repository, identified through its entity Id and exposed to COM.
 */
using System.Runtime.InteropServices;

namespace Torlatix.Connectors.Dms.ComFacade
{
	[InterfaceType(ComInterfaceType.InterfaceIsDual)]
	[ComVisible(true)]
	public interface IRepository : IEntity
	{
		string Name { get; set; }
	}
}
