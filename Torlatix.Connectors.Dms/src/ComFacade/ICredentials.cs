/*
 * A user name and password pair, exposed to COM as a dual interface.
 */
using System.Runtime.InteropServices;

namespace Torlatix.Connectors.Dms.ComFacade
{
	[InterfaceType(ComInterfaceType.InterfaceIsDual)]
	[ComVisible(true)]
	public interface ICredentials
	{
		string Username { get; set; }

		string Password { get; set; }
	}
}
