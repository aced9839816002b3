/*
 * Tells COM callers how a name clash with an existing document is resolved.
 */
using System.Runtime.InteropServices;

namespace Torlatix.Connectors.Dms.ComFacade
{
	[InterfaceType(ComInterfaceType.InterfaceIsDual)]
	[ComVisible(true)]
	public interface IDocumentCreationPolicy
	{
		NameConflictResolution NameConflictResolution { get; set; }
	}
}
