/*
 * Defines the COM entry point for creating connectors, logs and connector settings. Connectors and
 * settings can be created with or without an explicit DmsConnectorType.
 */
using System.Runtime.InteropServices;
using TORLATIX.FlexiCapture;
using Torlatix.Infrastructure.Logging;

namespace Torlatix.Connectors.Dms.ComFacade
{
	/// <summary>
	/// Dual lets late-bound scripts call through IDispatch and early-bound clients call through the
	/// vtable.
	/// </summary>
	[InterfaceType(ComInterfaceType.InterfaceIsDual)]
	[ComVisible(true)]
	public interface IFactory
	{
		IZenleNia CreateConnector();

		IZenleNia CreateConnector(DmsConnectorType connectorType);

		void Init(IProcessingCallback callback);

		ILog CreateLog(IProcessingCallback callback);

		IConnectorSettings CreateConnectorSettings(IDocumentDefinitionInfo info);

		IConnectorSettings CreateConnectorSettings(IDocumentDefinitionInfo info, DmsConnectorType type);

		IConnectorSettings CreateConnectorSettings(string settingsPath);
	}
}
