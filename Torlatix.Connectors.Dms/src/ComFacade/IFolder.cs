/*
 * A repository folder, identified by its entity Id and its path.
 */
using System.Runtime.InteropServices;

namespace Torlatix.Connectors.Dms.ComFacade
{
	[InterfaceType(ComInterfaceType.InterfaceIsDual)]
	[ComVisible(true)]
	public interface IFolder : IEntity
	{
		string Path { get; set; }
	}
}
