/*
 * Where an exported document goes: the folder path, the file name, and the policy for name
 * clashes.
 */
using System.Runtime.InteropServices;

namespace Torlatix.Connectors.Dms.ComFacade
{
	[InterfaceType(ComInterfaceType.InterfaceIsDual)]
	[ComVisible(true)]
	public interface IDocumentDestination
	{
		string FolderPath { get; set; }

		string FileName { get; set; }

		IDocumentCreationPolicy CreationPolicy { get; }
	}
}
