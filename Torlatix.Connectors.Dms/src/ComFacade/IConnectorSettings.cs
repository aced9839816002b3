/*
 * Gathers the settings of one export for COM callers: host client, destination, connection, field
 * mapping, image options, repository-specific name-value options and whether images are saved. The
 * getter-only members are sub-objects that callers fill in place.
 */
using System.Runtime.InteropServices;
using TORLATIX.FlexiCapture;

namespace Torlatix.Connectors.Dms.ComFacade
{
	[InterfaceType(ComInterfaceType.InterfaceIsDual)]
	[ComVisible(true)]
	public interface IConnectorSettings
	{
		IConnectorHostClientSettings DmsConnectorHostClientSettings { get; }

		IDocumentDestination DmsDocumentDestination { get; }

		IConnectionSettings DmsConnectionSettings { get; }

		IMappedFields MappedFields { get; }

		IExportImageSavingOptions ExportImageSavingOptions { get; }

		IOption[] DmsSpecificOptions { get; set; }

		bool SaveDocumentImages { get; set; }
	}
}
