/*
 * A stored repository file, with its path and a URL to it.
 */
using System.Runtime.InteropServices;

namespace Torlatix.Connectors.Dms.ComFacade
{
	[InterfaceType(ComInterfaceType.InterfaceIsDual)]
	[ComVisible(true)]
	public interface IFile : IEntity
	{
		string Path { get; set; }

		string Url { get; set; }
	}
}
