using System;
using System.IO;
using System.Linq;
using TORLATIX.FlexiCapture;
using Torlatix.Connectors.Dms.ComFacade;
using Xunit;

namespace Torlatix.Tests
{
	/// <summary>
	/// Every M-Files job through the Factory, against the M-Files stand-in on a free local port
	/// with the example's vault.
	/// </summary>
	public class MFilesTests : IDisposable
	{
		/// <summary>
		/// The port was free when Host.FreePort released it. Field initializers run before the
		/// constructor, so _port is set when the server is created.
		/// </summary>
		private readonly int _port = Host.FreePort();
		private readonly MFilesServer.Server _server;
		private readonly Callback _callback = new Callback();
		private readonly ConnectorSettings _settings;

		public MFilesTests()
		{
			_server = new MFilesServer.Server(_port, Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "vault.json"));
			_server.Start();
			// The Items\Name pair maps to "Line items", a property the Invoice class lacks, so
			// every export warns about it and skips it.
			_settings = Host.Settings("http://127.0.0.1:" + _port, "Finance",
				@"Invoice\Number=Invoice number", @"Invoice\Total=Total", @"Invoice\Date=Invoice date", @"Invoice\Paid=Paid",
				@"Invoice\Department=Department", @"Invoice\Items\Name=Line items");
			_settings.DmsConnectionSettings.Credentials.Username = "clerk";
			_settings.DmsConnectionSettings.Credentials.Password = "secret";
			_settings.DmsDocumentDestination.FolderPath = "/";
			// The template takes the batch name and the document Id. For Documents.Invoice that
			// gives "Batch 7-12", which becomes the object's name property 0 and its path.
			_settings.DmsDocumentDestination.FileName = "<Batch>-<Identifier>";
			_settings.MappedFields.DmsMetadataTemplate.Name = "Invoice";
		}

		public void Dispose()
		{
			_server.Stop();
		}

		private IZenleNia connect()
		{
			var factory = new Factory();
			factory.Init(_callback);
			var connector = factory.CreateConnector(DmsConnectorType.MFiles);
			connector.Init(_settings);
			return connector;
		}

		private MFilesServer.VaultObject[] documents
		{
			// Exports create objects of type 0, so this leaves out the vendors that vault.json
			// loads.
			get { return _server.Objects.Where(o => o.Type == 0).ToArray(); }
		}

		[Fact]
		public void GetRepositoriesNamesTheVaultOfTheSettings()
		{
			using (var connector = connect())
				Assert.Equal(new[] { "Finance" }, connector.GetRepositories().Select(r => r.Name));
		}

		[Fact]
		public void GetMetadataTemplatesListsTheClasses()
		{
			using (var connector = connect())
				Assert.Equal(new[] { "1 Invoice", "2 Contract", "3 Vendor" }, connector.GetMetadataTemplates().Select(t => t.Id + " " + t.Name));
		}

		[Fact]
		public void GetFieldsMapsTheClassPropertiesByDataType()
		{
			using (var connector = connect())
			{
				var fields = connector.GetFields(new MetadataTemplate { Id = "1" });

				// The class's properties come back in order. "Received at" has the data type Time,
				// so it is reported as a warning and left out, not listed as an unsupported field.
				Assert.Equal(new[] { "StringField Name or title", "StringField Invoice number", "DecimalField Total", "DateTimeField Invoice date", "BooleanField Paid", "ListField Department", "Int64Field Lines" },
					fields.Select(f => f.TypeName + " " + f.Name));
				Assert.Equal(new[] { "Sales", "Admin" }, ((IListField)fields[5]).Items.Select(i => i.Name));
				Assert.True(fields[1].IsRequired);
				Assert.False(fields[2].IsRequired);
				Assert.Contains("The property 'Received at' of the data type 'Time' is not supported.", _callback.Warnings);
				Assert.DoesNotContain(_callback.Warnings, w => w.StartsWith("Unsupported DMS field type"));
			}
		}

		[Fact]
		public void TheRootFolderHoldsOneFolderPerObjectType()
		{
			using (var connector = connect())
			{
				var root = connector.GetRootFolder();
				var children = connector.GetChildFolders(root);

				Assert.Equal("/", root.Path);
				Assert.Equal(new[] { "/Document", "/Vendors" }, children.Select(f => f.Path));
				Assert.Empty(connector.GetChildFolders(children[1]));
			}
		}

		[Fact]
		public void ExportCreatesADocumentWithTheMappedValuesAndThePages()
		{
			IFile file;
			using (var connector = connect())
				file = connector.Export(Documents.Invoice());

			var document = Assert.Single(documents);
			Func<int, string> value = id => document.Property(id)["Value"].ToString();
			Assert.Equal("Batch 7-12", value(0));
			Assert.Equal("INV-1", value(1001));
			Assert.Equal("12.5", value(1002));
			// The date is expected as the UTC form of Documents.Date, with the date part only.
			Assert.Equal(Documents.Date.ToUniversalTime().ToString("yyyy-MM-dd"), value(1003));
			Assert.Equal("True", value(1004));
			// "Sales" becomes lookup item 1 of the Department list, and the class lookup 1 is the
			// Invoice class.
			Assert.Equal("1", document.Property(1005)["Lookup"]["Item"].ToString());
			Assert.Equal("1", document.Property(100)["Lookup"]["Item"].ToString());
			Assert.Equal("True", value(22));
			// The two page images, { 1, 2, 3 } and { 4, 5 }, are joined into one file, and
			// property 22 marks the object as a single file.
			Assert.Equal(new byte[] { 1, 2, 3, 4, 5 }, Assert.Single(document.Files).Content);
			Assert.Equal("/Batch 7-12", file.Path);
			Assert.Equal("http://127.0.0.1:" + _port + "/REST/objects/$0/1/1", file.Url);
			Assert.Contains("The class 'Invoice' has no property 'Line items'. The field is skipped.", _callback.Warnings);
		}

		[Fact]
		public void ExportOfAnExistingNameWithNewNameCreatesASecondObject()
		{
			using (var connector = connect())
			{
				connector.Export(Documents.Invoice());
				connector.Export(Documents.Invoice());
				var file = connector.Export(Documents.Invoice());

				// Under the default policy each clash adds a number: the second export becomes
				// "(2)" and the third "(3)".
				Assert.Equal("/Batch 7-12 (3)", file.Path);
			}
			Assert.Equal(new[] { "Batch 7-12", "Batch 7-12 (2)", "Batch 7-12 (3)" }, documents.Select(d => d.Property(0)["Value"].ToString()));
		}

		[Fact]
		public void ExportOfAnExistingNameWithNewVersionReplacesTheFile()
		{
			_settings.DmsDocumentDestination.CreationPolicy.NameConflictResolution = NameConflictResolution.NewVersion;
			var second = Documents.Invoice();
			((Page)second.Pages[0]).Image = new byte[] { 9 };
			((Field)second.Field(@"Invoice\Number")).Value = "INV-2";

			using (var connector = connect())
			{
				connector.Export(Documents.Invoice());
				var file = connector.Export(second);

				Assert.EndsWith("/objects/$0/1/2", file.Url);
			}
			var document = Assert.Single(documents);
			Assert.False(document.CheckedOut);
			// The replaced first page gives { 9 } followed by the unchanged { 4, 5 }. The object
			// is checked in again and keeps the new number "INV-2".
			Assert.Equal(new byte[] { 9, 4, 5 }, Assert.Single(document.Files).Content);
			Assert.Equal("INV-2", document.Property(1001)["Value"].ToString());
		}

		[Fact]
		public void ImportDataSetFillsOneRecordPerVendor()
		{
			var dataSet = new DataSet();

			using (var connector = connect())
				connector.ImportDataSet(dataSet, DataSetType.Vendors);

			Assert.Equal(new[] { "Acme DE-101 Berlin", "Globex FR-202 Lyon" },
				dataSet.Records.Select(r => r.Values["Name or title"] + " " + r.Values["Tax ID"] + " " + r.Values["City"]));
		}

		[Fact]
		public void AWrongPasswordFailsAtInit()
		{
			_settings.DmsConnectionSettings.Credentials.Password = "wrong";

			var error = Assert.Throws<Exception>(() => connect());

			Assert.Contains("Failed to login.", error.Message);
			Assert.Contains("MfwsException: Wrong user name or password.", error.Message);
		}

		[Fact]
		public void ExportFailsForAClassThatTheObjectTypeLacks()
		{
			_settings.MappedFields.DmsMetadataTemplate.Name = "Vendor";

			using (var connector = connect())
			{
				var error = Assert.Throws<Exception>(() => connector.Export(Documents.Invoice()));
				// The Vendor class belongs to another object type, so the export fails before it
				// creates any object, and the check below relies on that.
				Assert.Contains("The object type 'Document' has no class 'Vendor'.", error.Message);
			}
			Assert.Empty(documents);
		}
	}
}
