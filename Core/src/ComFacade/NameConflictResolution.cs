/*
 * COM-visible choice on a name clash: new name or new version.
 */
using System.Runtime.InteropServices;

namespace Torlatix.Connectors.Dms.ComFacade
{
	[ComVisible(true)]
	public enum NameConflictResolution
	{
		NewName,
		NewVersion
	}
}
