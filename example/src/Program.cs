/*
 * A console host for a DMS connector: Main publishes a project rooted at the current directory
 * through FCTools.ScriptContext, has Factory build settings from the file and a connector,
 * initialises it and lets run make the one call that the command word names, printing the result.
 * document turns page image paths and field assignments into the export input. Exit code 2 means
 * too few arguments, 1 means any exception, whose message is printed, and 0 means success.
 */
using System;
using System.IO;
using System.Linq;
using TORLATIX.FlexiCapture;
using Torlatix.Connectors.Dms.ComFacade;
using IField = TORLATIX.FlexiCapture.IField;

namespace Example
{
	/// <summary>
	/// The host's part and no more: a callback that prints what the connector reports, and the
	/// Factory calls that a host script makes.
	/// </summary>
	class Program
	{
		class PrintingCallback : IProcessingCallback
		{
			public void ReportMessage(string message) { Console.WriteLine("[info] " + message); }
			public void ReportWarning(string message) { Console.WriteLine("[warning] " + message); }
			public void ReportError(string message) { Console.WriteLine("[error] " + message); }
		}

		const string Usage = "Usage: Example.exe <settings-file> repositories | templates | fields <template id> | folders [path]"
			+ " | export <page image>... [<field full name>=<value>...] | import BusinessUnits|Vendors";

		static int Main(string[] args)
		{
			// The shortest valid call is a settings file plus folders; a missing command argument,
			// as for fields, throws later and exits with 1.
			if (args.Length < 2)
			{
				Console.Error.WriteLine(Usage);
				return 2;
			}
			try
			{
				var project = new Project { Name = "Example", ExportRootPath = Directory.GetCurrentDirectory() };
				FCTools.ScriptContext = new ScriptContext { Project = project };
				var factory = new Factory();
				factory.Init(new PrintingCallback());
				var settings = factory.CreateConnectorSettings(args[0]);
				// Disposed even when run throws, before the catch prints the message.
				using (var connector = factory.CreateConnector())
				{
					connector.Init(settings);
					run(connector, project, args[1], args.Skip(2).ToArray());
				}
				return 0;
			}
			catch (Exception e)
			{
				Console.Error.WriteLine(e.Message);
				return 1;
			}
		}

		static void run(IZenleNia connector, Project project, string command, string[] args)
		{
			switch (command)
			{
				case "repositories":
					foreach (var repository in connector.GetRepositories())
						Console.WriteLine(repository.Id + "\t" + repository.Name);
					break;
				case "templates":
					foreach (var template in connector.GetMetadataTemplates())
						Console.WriteLine(template.Id + "\t" + template.Name);
					break;
				case "fields":
					// Null entries are skipped; list fields also show their item names, e.g. "
					// [Open, Closed]".
					foreach (var field in connector.GetFields(new MetadataTemplate { Id = args[0] }).Where(f => f != null))
					{
						var items = field is IListField ? " [" + string.Join(", ", ((IListField)field).Items.Select(i => i.Name)) + "]" : "";
						Console.WriteLine(field.Name + "\t" + field.TypeName + (field.IsRequired ? "\trequired" : "") + items);
					}
					break;
				case "folders":
					var folder = args.Length > 0 ? new Folder { Path = args[0] } : connector.GetRootFolder();
					Console.WriteLine(folder.Path);
					foreach (var child in connector.GetChildFolders(folder))
						Console.WriteLine("  " + child.Path);
					break;
				case "export":
					var file = connector.Export(document(project, args));
					Console.WriteLine("Exported: " + file.Id + "\t" + file.Path + "\t" + file.Url);
					break;
				case "import":
					var dataSet = new DataSet();
					// Enum.Parse is case-sensitive here, so "vendors" throws and exits with 1.
					connector.ImportDataSet(dataSet, (DataSetType)Enum.Parse(typeof(DataSetType), args[0]));
					foreach (var record in dataSet.Records)
						Console.WriteLine(string.Join("; ", record.Values.Select(v => v.Key + "=" + v.Value)));
					break;
				// The usage text becomes the message, so Main prints it but returns 1, not 2.
				default:
					throw new ArgumentException(Usage);
			}
		}

		/// <summary>
		/// A document of the given page images and one section of string fields, named by the
		/// arguments "Section\Field=value".
		/// </summary>
		static IDocument document(Project project, string[] args)
		{
			// E.g. scan.tif Inv\Total=5=0 gives one page and a field named Total with FullName
			// Inv\Total and value "5=0", because only the first "=" splits.
			var values = args.Where(a => a.Contains("=")).ToArray();
			// All fields share one section named by the first assignment's text before a
			// backslash; with no backslash, e.g. "Total=5", that whole text is the name.
			var sectionName = values.Length > 0 ? values[0].Split('\\')[0] : "Document";
			var fields = new Fields();
			fields.AddRange(values.Select(v => (IField)new Field
			{
				Name = v.Substring(0, v.IndexOf('=')).Split('\\').Last(),
				FullName = v.Substring(0, v.IndexOf('=')),
				Type = TExportFieldType.EFT_String,
				Value = v.Substring(v.IndexOf('=') + 1)
			}));
			var pages = new Pages();
			// A missing image file throws here, so Main exits with 1.
			pages.AddRange(args.Where(a => !a.Contains("=")).Select(p => (IPage)new Page { Image = System.IO.File.ReadAllBytes(p), ImageSourceFileSubPath = Path.GetFileName(p) }));
			return new Document
			{
				Id = "1",
				DefinitionName = sectionName,
				DocumentDefinition = new DocumentDefinitionInfo { Name = sectionName },
				Batch = new Batch { Name = "Batch 1", BatchTypeName = "Default", Project = project },
				Sections = new Fields { new Field { Name = sectionName, FullName = sectionName, Type = TExportFieldType.EFT_Group, Children = fields } },
				Pages = pages
			};
		}
	}
}
