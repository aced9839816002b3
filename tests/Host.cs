using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Xml.Serialization;
using Microsoft.Win32;
using TORLATIX.FlexiCapture;
using Torlatix.Connectors.Dms.ComFacade;

// The tests share the registry and FCTools.ScriptContext, so they run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Torlatix.Tests
{
	/// <summary>
	/// The host's callback: keeps what the connector reports.
	/// </summary>
	class Callback : IProcessingCallback
	{
		public List<string> Messages { get; } = new List<string>();
		public List<string> Warnings { get; } = new List<string>();
		public List<string> Errors { get; } = new List<string>();

		public void ReportMessage(string message) { Messages.Add(message); }
		public void ReportWarning(string message) { Warnings.Add(message); }
		public void ReportError(string message) { Errors.Add(message); }
	}

	/// <summary>
	/// What an installer and the host set up: the registry keys and the settings files.
	/// </summary>
	static class Host
	{
		public static string ConnectorsKey
		{
			get
			{
				var version = Process.GetCurrentProcess().MainModule.FileVersionInfo;
				return @"SOFTWARE\TORLATIX\FlexiCapture\" + version.ProductMajorPart + "." + version.ProductMinorPart + @"\Connectors";
			}
		}

		/// <summary>
		/// Makes the named connector the default one (none for null), with its settings folder.
		/// </summary>
		public static void SetDefaultConnector(string name, string settingsFolder = null)
		{
			Registry.LocalMachine.DeleteSubKeyTree(ConnectorsKey, false);
			using (var key = Registry.LocalMachine.CreateSubKey(ConnectorsKey))
			{
				if (name == null)
					return;
				key.SetValue(name, "True");
				using (var folderKey = key.CreateSubKey(name))
					folderKey.SetValue("XmlFolder", settingsFolder ?? NewFolder());
			}
		}

		public static string NewFolder()
		{
			var path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
			Directory.CreateDirectory(path);
			return path;
		}

		public static string Save(ConnectorSettings settings, string path)
		{
			using (var stream = System.IO.File.Create(path))
				new XmlSerializer(typeof(ConnectorSettings)).Serialize(stream, settings);
			return path;
		}

		public static ConnectorSettings Settings(string server, string repository)
		{
			var settings = new ConnectorSettings();
			settings.DmsConnectionSettings.Server = server;
			settings.DmsConnectionSettings.Repository = repository;
			return settings;
		}
	}
}
