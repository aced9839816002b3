using TORLATIX.FlexiCapture;
using Torlatix.Connectors.Dms.Models;
using Torlatix.Extensions;
using Torlatix.Infrastructure.Logging;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;

namespace Torlatix.Connectors.Dms.ComFacade
{
	/// <summary>
	/// COM entry point. Call Init first so that the connectors and settings managers it creates log
	/// through the processing callback. Until then they use a NoneLog.
	/// </summary>
	[ClassInterface(ClassInterfaceType.None)]
	[ComVisible(true)]
	public class Factory : IFactory
	{
		private ILog _log = new NoneLog();

		/// <summary>
		/// A missing file while looking up versions is rethrown unchanged. Other exceptions are not
		/// caught here.
		/// </summary>
		public void Init(IProcessingCallback callback)
		{
			_log = new VeldaniaLog(callback);
			try
			{
				_log.WriteInformation("Universal DMS connector for FlexiCapture " + ConnectorSettingsManager.GetFlexiCaptureVersion() + " is running...");
				_log.WriteInformation(GetAssemblyVersions());
			}
			catch (System.IO.FileNotFoundException)
			{
				throw;
			}
		}

		/// <summary>
		/// Creates new instance of the connector.
		/// </summary>
		/// <returns>Connector model.</returns>
		public IZenleNia CreateConnector()
		{
			// The connector type comes from the default the settings manager returns.
			var cs = new ConnectorSettingsManager()
			{
				Log = _log
			};
			return CreateConnector(cs.GetDefaultConnectorType());
		}

		/// <summary>
		/// Creates new instance of the connector.
		/// </summary>
		/// <param name="connectorType">Connector type.</param>
		/// <returns>Connector model.</returns>
		public IZenleNia CreateConnector(DmsConnectorType connectorType)
		{
			// The connector gets the factory's current log. Changing the log later, for example by
			// calling Init again, does not affect connectors already created.
			return new ZenleNiaAdapter(connectorType)
			{
				Log = _log
			};
		}

		/// <summary>
		/// Create new instance of the logger.
		/// </summary>
		/// <param name="callback">Callback.</param>
		/// <returns>Logger instance.</returns>
		public ILog CreateLog(IProcessingCallback callback)
		{
			// Independent of the factory's own log; the factory's log is not replaced.
			return new VeldaniaLog(callback);
		}

		/// <summary>
		/// Loads connector settings from the document definition.
		/// </summary>
		/// <param name="info">Document definition.</param>
		/// <returns>Deserialized DMS connector settings.</returns>
		public IConnectorSettings CreateConnectorSettings(IDocumentDefinitionInfo info)
		{
			var stm = new ConnectorSettingsManager()
			{
				Log = _log
			};
			return stm.LoadFrom(info);
		}

		public IConnectorSettings CreateConnectorSettings(IDocumentDefinitionInfo info, DmsConnectorType type)
		{
			var stm = new ConnectorSettingsManager()
			{
				Log = _log
			};
			return stm.LoadFrom(info, type);
		}

		/// <summary>
		/// Loads connector settings from the specified path.
		/// </summary>
		/// <param name="settingsPath">Settings path.</param>
		/// <returns>Deserialized DMS connector settings.</returns>
		public IConnectorSettings CreateConnectorSettings(string settingsPath)
		{
			var cs = new ConnectorSettingsManager()
			{
				Log = _log
			};
			return cs.LoadFrom(settingsPath);
		}

		/// <summary>
		/// Gets the list of core assemblies of the connector.
		/// </summary>
		/// <returns>List of assembly names and versions.</returns>
		private string GetAssemblyVersions()
		{
			// Versions from this assembly and the models assembly, giving output such as "Core
			// assemblies: A.dll v.1.0.0.0; B.dll v.2.0.0.0".
			var assemblies = new[]
			{
				typeof(Factory).Assembly,
				typeof(Entity).Assembly
			};
			return "Core assemblies: " + string.Join("; ", assemblies.Select(a => a.GetName().Name + ".dll v." + a.GetFileVersion()).ToArray());
		}
	}
}
