/*
 * Holds a certificate's path and its password, exposed to COM as a dual interface.
 */
using System.Runtime.InteropServices;

namespace Torlatix.Connectors.Dms.ComFacade
{
	[InterfaceType(ComInterfaceType.InterfaceIsDual)]
	[ComVisible(true)]
	public interface ICertificateAccessSettings
	{
		string Path { get; set; }

		string Password { get; set; }
	}
}
