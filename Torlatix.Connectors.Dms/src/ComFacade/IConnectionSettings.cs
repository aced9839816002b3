/*
 * Groups what a connector needs to reach a repository: the server address, the repository name,
 * the credentials and the OAuth settings, for COM clients.
 */
using System.Runtime.InteropServices;

namespace Torlatix.Connectors.Dms.ComFacade
{
	[InterfaceType(ComInterfaceType.InterfaceIsDual)]
	[ComVisible(true)]
	public interface IConnectionSettings
	{
		string Server { get; set; }

		ICredentials Credentials { get; }

		string Repository { get; set; }

		IOAuthSettings OAuthSettings { get; }
	}
}
