using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Xml.Serialization;
using Microsoft.Win32;
using TORLATIX.FlexiCapture;
using Torlatix.Connectors.Dms.ComFacade;
using IField = TORLATIX.FlexiCapture.IField;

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

		public void ReportMessage(string message) { Messages.Add(message); }
		public void ReportWarning(string message) { Warnings.Add(message); }
		public void ReportError(string message) { }
	}

	/// <summary>
	/// What an installer and the host set up: the registry keys and the settings files.
	/// </summary>
	static class Host
	{
		/// <summary>
		/// Under Mono the running product's version is 0.0.
		/// </summary>
		private const string ConnectorsKey = @"SOFTWARE\TORLATIX\FlexiCapture\0.0\Connectors";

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

		public static int FreePort()
		{
			var listener = new TcpListener(IPAddress.Loopback, 0);
			listener.Start();
			var port = ((IPEndPoint)listener.LocalEndpoint).Port;
			listener.Stop();
			return port;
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

		/// <summary>
		/// Settings for a server and repository, with field pairs written "capture field=DMS field".
		/// </summary>
		public static ConnectorSettings Settings(string server, string repository, params string[] fieldPairs)
		{
			var settings = new ConnectorSettings();
			settings.DmsConnectionSettings.Server = server;
			settings.DmsConnectionSettings.Repository = repository;
			settings.MappedFields.FieldPairs = fieldPairs.Select(p => new FieldPair { VeldaniaField = p.Split('=')[0], DmsField = p.Split('=')[1] }).ToArray();
			return settings;
		}
	}

	/// <summary>
	/// A captured invoice as the host hands it over: a section of plain fields and a table of two
	/// rows, two pages.
	/// </summary>
	static class Documents
	{
		public static readonly DateTime Date = new DateTime(2026, 3, 1, 10, 30, 0);

		public static Document Invoice()
		{
			return new Document
			{
				Id = "12",
				DefinitionName = "Invoice",
				DocumentDefinition = new DocumentDefinitionInfo { Name = "Invoice" },
				Batch = new Batch
				{
					Name = "Batch 7",
					BatchTypeName = "Default",
					Project = new Project { Name = "Payables", ExportRootPath = "/export" },
					RegistrationProperties = new Properties { { "Channel", "Mail" } }
				},
				Sections = Of(Field(@"Invoice", TExportFieldType.EFT_Group, null,
					Field(@"Invoice\Number", TExportFieldType.EFT_String, "INV-1"),
					Field(@"Invoice\Total", TExportFieldType.EFT_Numeric, 12.5m),
					Field(@"Invoice\Date", TExportFieldType.EFT_DateTime, Date),
					Field(@"Invoice\Paid", TExportFieldType.EFT_CheckMark, true),
					Field(@"Invoice\Tags", TExportFieldType.EFT_MultichoiceFieldValue, "Urgent;Paper"),
					Field(@"Invoice\Department", TExportFieldType.EFT_String, "Sales"),
					Table(@"Invoice\Items", Row(@"Invoice\Items[0]", 1m, "Pen"), Row(@"Invoice\Items[1]", 2m, "Ink")))),
				Pages = new Pages
				{
					new Page { Image = new byte[] { 1, 2, 3 }, ImageSourceFileSubPath = "scan.tif" },
					new Page { Image = new byte[] { 4, 5 }, ImageSourceFileSubPath = "scan.tif" }
				}
			};
		}

		public static Field Field(string fullName, TExportFieldType type, object value, params IField[] children)
		{
			return new Field
			{
				Name = fullName.Substring(fullName.LastIndexOf('\\') + 1),
				FullName = fullName,
				Type = type,
				Value = value,
				Children = children.Length == 0 ? null : Of(children)
			};
		}

		private static Field Row(string fullName, decimal qty, string name)
		{
			return Field(fullName, TExportFieldType.EFT_Group, null,
				Field(fullName + @"\Qty", TExportFieldType.EFT_Numeric, qty),
				Field(fullName + @"\Name", TExportFieldType.EFT_String, name),
				Field(fullName + @"\Due", TExportFieldType.EFT_DateTime, Date.AddDays((double)qty)));
		}

		private static Field Table(string fullName, params IField[] rows)
		{
			var table = Field(fullName, TExportFieldType.EFT_Table, null);
			table.Rows = Of(rows);
			return table;
		}

		public static Fields Of(params IField[] fields)
		{
			var result = new Fields();
			result.AddRange(fields);
			return result;
		}
	}
}
