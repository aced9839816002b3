/*
 * Tests the Factory's entry points that need no DMS server: the Init report, log formatting,
 * finding a settings file by path, by name or by project and document definition, and picking the
 * default connector type from the registry. Each test first rewrites the Connectors registry key
 * through Host.SetDefaultConnector, so no test depends on what an earlier one left there.
 */
using System;
using System.IO;
using System.Linq;
using TORLATIX.FlexiCapture;
using Torlatix.Connectors.Dms.ComFacade;
using Xunit;

namespace Torlatix.Tests
{
	/// <summary>
	/// The Factory as the host's scripts call it, for the jobs that need no DMS server.
	/// </summary>
	public class FactoryTests
	{
		[Fact]
		public void InitReportsProductVersionAndCoreAssemblies()
		{
			var callback = new Callback();
			new Factory().Init(callback);

			// The 0.0 in the product line is the same version that Host.ConnectorsKey uses, and
			// both core assemblies report 1.0.0.0.
			Assert.Contains("Universal DMS connector for FlexiCapture 0.0 is running...", callback.Messages);
			Assert.Contains("Core assemblies: Torlatix.Connectors.Dms.dll v.1.0.0.0; Torlatix.Connectors.Dms.Core.dll v.1.0.0.0", callback.Messages);
		}

		[Fact]
		public void CreateLogReportsToItsCallback()
		{
			var callback = new Callback();
			var log = new Factory().CreateLog(callback);

			// The results below show two cases: text with no arguments is passed on unchanged, so
			// "{0}" and "{%}" stay literal and raise no format error, and text with arguments is
			// formatted, giving "Field 'Total' skipped.".
			log.WriteInformation("Started {0}");
			log.WriteWarning("Field '{0}' skipped.", "Total");
			log.WriteWarning("Rate is 5{%}");

			Assert.Equal(new[] { "Started {0}" }, callback.Messages);
			Assert.Equal(new[] { "Field 'Total' skipped.", "Rate is 5{%}" }, callback.Warnings);
		}

		[Fact]
		public void CreateConnectorSettingsReadsAPathOrANameInTheDefaultConnectorsFolder()
		{
			var folder = Host.NewFolder();
			Host.SetDefaultConnector("Appian", folder);
			var settings = Host.Settings("http://dms.example", "Invoices");
			settings.DmsDocumentDestination.CreationPolicy.NameConflictResolution = NameConflictResolution.NewVersion;
			var path = Host.Save(settings, Path.Combine(folder, "Invoices.xml"));
			var factory = new Factory();

			var byPath = factory.CreateConnectorSettings(path);
			// A bare file name is looked up in the XmlFolder that the registry gives for the
			// default connector, here the folder where the file was saved.
			var byName = factory.CreateConnectorSettings("Invoices.xml");

			Assert.Equal("http://dms.example", byPath.DmsConnectionSettings.Server);
			Assert.Equal(NameConflictResolution.NewVersion, byPath.DmsDocumentDestination.CreationPolicy.NameConflictResolution);
			Assert.Equal("Invoices", byName.DmsConnectionSettings.Repository);
			// A name with no file in that folder throws FileNotFoundException rather than
			// returning empty settings.
			Assert.Throws<FileNotFoundException>(() => factory.CreateConnectorSettings("Missing.xml"));
		}

		[Fact]
		public void CreateConnectorSettingsPicksTheProjectAndDefinitionFileOrTheDefaultFile()
		{
			var folder = Host.NewFolder();
			Host.SetDefaultConnector("MFiles", folder);
			FCTools.ScriptContext = new ScriptContext { Project = new Project { Name = "Payables" } };
			// The default file is named DmsConnector with no extension, and it lives in the MFiles
			// connector's folder.
			Host.Save(Host.Settings("default", "Vault"), Path.Combine(folder, "DmsConnector"));
			Host.Save(Host.Settings("own", "Vault"), Path.Combine(folder, "Payables_Invoice.xml"));
			var factory = new Factory();

			// The project "Payables" and the definition "Invoice" select Payables_Invoice.xml,
			// which gives "own". For "Receipt" there is no Payables_Receipt.xml, so the
			// DmsConnector default file is used and gives "default".
			var own = factory.CreateConnectorSettings(new DocumentDefinitionInfo { Name = "Invoice" });
			var fallback = factory.CreateConnectorSettings(new DocumentDefinitionInfo { Name = "Receipt" }, DmsConnectorType.MFiles);

			Assert.Equal("own", own.DmsConnectionSettings.Server);
			Assert.Equal("default", fallback.DmsConnectionSettings.Server);
		}

		[Fact]
		public void CreateConnectorTakesTheDefaultTypeFromTheRegistry()
		{
			var factory = new Factory();
			Host.SetDefaultConnector("Xero");
			var connector = factory.CreateConnector();

			// Xero's assembly is not in this source: Init names the assembly it tried to load.
			var error = Assert.Throws<Exception>(() => connector.Init(Host.Settings("x", "y")));
			Assert.Contains("XeroConnector", error.Message);

			Host.SetDefaultConnector(null);
			// With the Connectors key empty, no default type can be found, and CreateConnector
			// throws at once.
			var none = Assert.Throws<InvalidOperationException>(() => factory.CreateConnector());
			Assert.StartsWith("Failed to get default connector type.", none.Message);
		}
	}
}
