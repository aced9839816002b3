/*
 * OAuth client settings for COM callers: the client id, the client secret, and a client
 * certificate's settings.
 */
using System.Runtime.InteropServices;

namespace Torlatix.Connectors.Dms.ComFacade
{
	[InterfaceType(ComInterfaceType.InterfaceIsDual)]
	[ComVisible(true)]
	public interface IOAuthSettings
	{
		string ClientId { get; set; }

		string ClientSecret { get; set; }

		ICertificateAccessSettings ClientCertificate { get; }
	}
}
