/*
 * Drives whole exports through Factory and a connector of the type under test, against a local
 * server on a free port that stores into a fresh folder. xUnit builds a new instance for each
 * test, so each test gets its own port, store and settings, and Dispose stops that test's server.
 * The constructor sets the credentials the server was started with, the mapping pairs, and
 * tag-based destination names; a test changes the settings before it calls export. The assertions
 * read the stored image files under the store and the JSON record written for the template.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using TORLATIX.FlexiCapture;
using Torlatix.Connectors.Dms.ComFacade;
using Xunit;

namespace Torlatix.Tests
{
	/// <summary>
	/// Export to Appian through the Factory, against the Appian stand-in on a free local port.
	/// </summary>
	public class AppianExportTests : IDisposable
	{
		private readonly int _port = Host.FreePort();
		private readonly string _store = Host.NewFolder();
		private readonly AppianServer.Server _server;
		/// <summary>
		/// Collects the warnings the connector reports, such as mapped fields that the document
		/// lacks.
		/// </summary>
		private readonly Callback _callback = new Callback();
		private readonly ConnectorSettings _settings;

		public AppianExportTests()
		{
			_server = new AppianServer.Server(_port, "clerk", "secret", _store);
			_server.Start();
			// Each pair maps a document field path to a record field: Invoice\Number is mapped
			// twice, to InvoiceNumber and Reference, and Invoice\Vendor has no field in the
			// document.
			_settings = Host.Settings("http://127.0.0.1:" + _port, "Finance",
				@"Invoice\Number=InvoiceNumber", @"Invoice\Total=Total", @"Invoice\Date=InvoiceDate", @"Invoice\Paid=Paid", @"Invoice\Tags=Tags",
				@"Invoice\Items\Qty=Lines\Qty", @"Invoice\Items\Name=Lines\Name", @"Invoice\Items\Due=Lines\Due",
				@"Invoice\Vendor=Vendor", @"Invoice\Number=Reference");
			_settings.DmsConnectionSettings.Credentials.Username = "clerk";
			_settings.DmsConnectionSettings.Credentials.Password = "secret";
			// Tags are resolved per document: here <Project> gives Payables and the file name
			// becomes "Batch 7-12", as the assertions show.
			_settings.DmsDocumentDestination.FolderPath = "Payables/<Project>";
			_settings.DmsDocumentDestination.FileName = "<Batch>-<Identifier>";
			_settings.MappedFields.DmsMetadataTemplate.Name = "<DocumentDefinition>";
		}

		public void Dispose()
		{
			_server.Stop();
		}

		/// <summary>
		/// A fresh Factory for each export; the connector is disposed once Export returns, and
		/// options that are passed in take precedence over the image options in the settings.
		/// </summary>
		private IFile export(Document document, IExportImageSavingOptions options = null)
		{
			var factory = new Factory();
			factory.Init(_callback);
			using (var connector = factory.CreateConnector(DmsConnectorType.Appian))
			{
				connector.Init(_settings);
				return options == null ? connector.Export(document) : connector.Export(document, options);
			}
		}

		/// <summary>
		/// Where the images land: the store, the repository Finance, then the destination
		/// Payables/&lt;Project&gt;, with &lt;Project&gt; resolved to Payables.
		/// </summary>
		private string folder
		{
			get { return Path.Combine(_store, "Finance", "Payables", "Payables"); }
		}

		[Fact]
		public void ExportStoresTheDocumentImageAndItsRecord()
		{
			var file = export(Documents.Invoice());

			Assert.Equal(new[] { "Batch 7-12.tif" }, Directory.GetFiles(folder).Select(Path.GetFileName));
			Assert.Equal(new byte[] { 1, 2, 3, 4, 5 }, System.IO.File.ReadAllBytes(Path.Combine(folder, "Batch 7-12.tif")));
			Assert.Equal("/Finance/Payables/Payables/Batch 7-12.tif", file.Path);
			Assert.Equal("doc-1", file.Id);
			Assert.Equal("http://127.0.0.1:" + _port + "/suite/doc/1", file.Url);

			var record = JObject.Parse(System.IO.File.ReadAllText(Path.Combine(_store, "records", "Invoice", "folder-1.json")));
			// The record keys follow the pair order, with FolderId first; Vendor is absent, and
			// Reference comes after Lines because its pair is last.
			Assert.Equal(new[] { "FolderId", "InvoiceNumber", "Total", "InvoiceDate", "Paid", "Tags", "Lines", "Reference" }, record.Properties().Select(p => p.Name));
			Assert.Equal("INV-1", (string)record["InvoiceNumber"]);
			Assert.Equal("INV-1", (string)record["Reference"]);
			Assert.Equal(12.5m, (decimal)record["Total"]);
			// Dates are stored in UTC and compared in their en-US text form.
			Assert.Equal(Documents.Date.ToUniversalTime().ToString(CultureInfo.CreateSpecificCulture("en-US")), (string)record["InvoiceDate"]);
			Assert.True((bool)record["Paid"]);
			Assert.Equal(new[] { "Urgent", "Paper" }, record["Tags"].Select(t => (string)t));
			// The table's rows, merged under one name per column, become a list of rows.
			var lines = record["Lines"].ToArray();
			// The table's two rows keep their order: row 0 is Pen with Qty 1, and row 1 is Ink
			// with Qty 2.
			Assert.Equal(new[] { 1m, 2m }, lines.Select(l => (decimal)l["Qty"]));
			Assert.Equal(new[] { "Pen", "Ink" }, lines.Select(l => (string)l["Name"]));
			Assert.Equal(new[] { 1, 2 }.Select(d => Documents.Date.AddDays(d).ToUniversalTime()), lines.Select(l => (DateTime)l["Due"]));
			// Invoice\Vendor is mapped but the document lacks it.
			Assert.Contains(@"The document does not contain the mapped field: Invoice\Vendor.", _callback.Warnings);
		}

		[Fact]
		public void TableColumnsAreGatheredWhereverTheirPairsStandAndEmptyCellsKeepTheirRow()
		{
			// The empty head date and the empty first Due cell are set to DBNull before the
			// export.
			var document = Documents.Invoice();
			((Field)document.Field(@"Invoice\Date")).Value = DBNull.Value;
			((Field)document.Field(@"Invoice\Items[0]\Due")).Value = DBNull.Value;
			// Only the pairs are replaced, taken from a second settings object; the server and the
			// repository stay as the constructor set them.
			_settings.MappedFields.FieldPairs = Host.Settings(null, null,
				@"Invoice\Items\Qty=Lines\Qty", @"Invoice\Date=Head\Date", @"Invoice\Items\Due=Lines\Due").MappedFields.FieldPairs;

			export(document);

			var record = JObject.Parse(System.IO.File.ReadAllText(Path.Combine(_store, "records", "Invoice", "folder-1.json")));
			// Head comes after Lines even though its pair stands between the two Lines pairs,
			// because the columns of one table are gathered together.
			Assert.Equal(new[] { "FolderId", "Lines", "Head" }, record.Properties().Select(p => p.Name));
			Assert.Equal(new[] { 1m, 2m }, record["Lines"].Select(l => (decimal)l["Qty"]));
			// Row 0's empty Due stays in its row as null, so row 1 keeps its own date.
			Assert.Equal(new DateTime?[] { null, Documents.Date.AddDays(2).ToUniversalTime() }, record["Lines"].Select(l => (DateTime?)l["Due"]));
			// Head holds one row, whose Date is a JSON null.
			Assert.Equal(JTokenType.Null, Assert.Single(record["Head"])["Date"].Type);
		}

		[Fact]
		public void AServerWithoutASchemeIsReachedOverHttpsOnly()
		{
			_settings.DmsConnectionSettings.Server = "127.0.0.1:" + _port;

			// Without a scheme, the export throws before any folder exists under the store.
			Assert.Throws<Exception>(() => export(Documents.Invoice()));

			Assert.False(Directory.Exists(Path.Combine(_store, "Finance")));
		}

		[Fact]
		public void AWrongPasswordFailsTheExportWithTheCreateExceptionText()
		{
			_settings.DmsConnectionSettings.Credentials.Password = "wrong";

			var error = Assert.Throws<Exception>(() => export(Documents.Invoice()));

			Assert.Contains("Failed to create the document in Appian.", error.Message);
			// The failure text carries the create message and the server's 401 status.
			Assert.Contains("401", error.Message);
			Assert.False(Directory.Exists(folder));
		}

		[Fact]
		public void OptionsPassedToExportTakePrecedenceOverTheSettings()
		{
			var file = export(Documents.Invoice(), new ImageSavingOptions { Format = "PDF" });

			// The PDF format from the passed options wins over the settings' format, and the
			// extension follows it.
			Assert.Equal("/Finance/Payables/Payables/Batch 7-12.pdf", file.Path);
			Assert.Equal(new byte[] { 1, 2, 3, 4, 5 }, System.IO.File.ReadAllBytes(Path.Combine(folder, "Batch 7-12.pdf")));
		}

		[Fact]
		public void ASinglePageFormatGivesOneFilePerPage()
		{
			_settings.ExportImageSavingOptions.Format = "jpg";

			export(Documents.Invoice());

			// A per-page format splits the five bytes by page: bytes 1, 2, 3 go to Batch 7-12.jpeg
			// and bytes 4, 5 go to the file with the _2 suffix; the extension is jpeg even though
			// the format says jpg.
			Assert.Equal(new byte[] { 1, 2, 3 }, System.IO.File.ReadAllBytes(Path.Combine(folder, "Batch 7-12.jpeg")));
			Assert.Equal(new byte[] { 4, 5 }, System.IO.File.ReadAllBytes(Path.Combine(folder, "Batch 7-12_2.jpeg")));
		}

		[Fact]
		public void APerPageExportLeavesTheCallersOptionsAsTheyWere()
		{
			var options = new ImageSavingOptions { Format = "jpg", AddProperFileExt = true };

			export(Documents.Invoice(), options);

			// The export must leave the caller's options object unchanged.
			Assert.True(options.AddProperFileExt);
		}

		[Fact]
		public void NoImageIsSentWhenSavingDocumentImagesIsOff()
		{
			_settings.SaveDocumentImages = false;

			var file = export(Documents.Invoice());

			// The folder exists but stays empty, while the record is still written.
			Assert.False(Directory.EnumerateFiles(folder).Any());
			Assert.True(System.IO.File.Exists(Path.Combine(_store, "records", "Invoice", "folder-1.json")));
		}

		[Fact]
		public void IndexRegistrationParameterAndImportSubPathTagsNameTheFile()
		{
			var document = Documents.Invoice();
			((Page)document.Pages[0]).ImageSourceFileSubPath = "Inbox/scan.tif";
			// <ImportSubPath> takes the first page's sub path without its file name, so
			// "Inbox/scan.tif" gives "Inbox".
			_settings.DmsDocumentDestination.FolderPath = "Payables/<ImportSubPath>";
			document.IndexedItems["Vendor"] = "Acme";
			document.Properties = new Properties { { "Channel", "Fax" } };
			_settings.DmsDocumentDestination.FileName = "<Index:Vendor>_<RegParam:Channel>";

			var file = export(document);

			// Acme comes from the index and Fax from the registration parameter; .tif is the
			// default format's extension.
			Assert.Equal("/Finance/Payables/Inbox/Acme_Fax.tif", file.Path);
		}
	}
}
