// Stand-in for the capture host (TORLATIX.FlexiCapture): plain in-memory classes that the example
// and the tests fill to play the host. Pages hold image bytes; nothing is rendered.
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace TORLATIX.FlexiCapture
{
	public class DocumentDefinitionInfo : IDocumentDefinitionInfo
	{
		public string Name { get; set; }
	}

	public class Project : IProject
	{
		public string Name { get; set; }

		public string ExportRootPath { get; set; }
	}

	public class ScriptContext
	{
		public IProject Project { get; set; }
	}

	public static class FCTools
	{
		/// <summary>
		/// Set by whoever plays the host.
		/// </summary>
		public static ScriptContext ScriptContext { get; set; }

		public static IExportImageSavingOptions NewImageSavingOptions()
		{
			return new ImageSavingOptions();
		}
	}

	public class PropertyItem : IProperty
	{
		public string Name { get; set; }

		public string Value { get; set; }
	}

	public class Properties : List<IProperty>, IProperties
	{
		public void Add(string name, string value)
		{
			Add(new PropertyItem { Name = name, Value = value });
		}

		/// <summary>
		/// The value of the named property; empty when there is none.
		/// </summary>
		public string Get(string name)
		{
			return this.FirstOrDefault(p => p.Name == name)?.Value ?? string.Empty;
		}
	}

	public class Batch : IBatch
	{
		public string Name { get; set; }

		public string BatchTypeName { get; set; }

		public IProject Project { get; set; }

		public IProperties Properties { get; set; } = new Properties();

		public IProperties RegistrationProperties { get; set; } = new Properties();
	}

	public class Field : IField
	{
		public string Name { get; set; }

		public string FullName { get; set; }

		public TExportFieldType Type { get; set; }

		public object Value { get; set; }

		public string Text { get; set; }

		public bool IsExportable { get; set; } = true;

		public bool IsVisible { get; set; } = true;

		public IFields Rows { get; set; }

		public IFields Items { get; set; }

		public IFields Children { get; set; }
	}

	public class Fields : List<IField>, IFields
	{
	}

	public class FieldsToRedact : IExportFieldsToRedact
	{
		public string PlainList { get; set; } = string.Empty;

		public void Add(IField field)
		{
			PlainList = PlainList.Length == 0 ? field.FullName : PlainList + ";" + field.FullName;
		}

		public void Clean()
		{
			PlainList = string.Empty;
		}
	}

	public class ImageSavingOptions : IExportImageSavingOptions
	{
		public bool AddProperFileExt { get; set; }

		public string ColorType { get; set; }

		public IExportFieldsToRedact FieldsToRedact { get; } = new FieldsToRedact();

		public string Format { get; set; }

		public TImageCompressionType ImageCompressionType { get; set; }

		public TPdfAVersion PdfAVersion { get; set; }

		public TPdfTextSearchAreaType PdfTextSearchArea { get; set; }

		public int Quality { get; set; }

		public string RecognitionLanguages { get; set; }

		public int Resolution { get; set; }

		public bool SaveAttachmentsToPdf { get; set; }

		public bool ShouldOverwrite { get; set; }

		public bool UseMRC { get; set; }
	}

	public class Page : IPage
	{
		public byte[] Image { get; set; }

		public string ImageSourceFileSubPath { get; set; }

		/// <summary>
		/// Writes the page's bytes to the path as they are.
		/// </summary>
		public void SaveAs(string path, IExportImageSavingOptions options)
		{
			File.WriteAllBytes(path, Image);
		}
	}

	public class Pages : List<IPage>, IPages
	{
	}

	public class Document : IDocument
	{
		public string Id { get; set; }

		public string DefinitionName { get; set; }

		public IDocumentDefinitionInfo DocumentDefinition { get; set; }

		public IBatch Batch { get; set; }

		public IFields Sections { get; set; } = new Fields();

		public IPages Pages { get; set; } = new Pages();

		public IProperties Properties { get; set; } = new Properties();

		public Dictionary<string, object> IndexedItems { get; } = new Dictionary<string, object>();

		public object IndexedItemValue(string name)
		{
			return IndexedItems[name];
		}

		public IField Field(string fullName)
		{
			return find(Sections, fullName);
		}

		/// <summary>
		/// The pages' bytes one after another: it stands in for the host's renderer.
		/// </summary>
		public byte[] SaveAsStream(IExportImageSavingOptions options)
		{
			return Pages.Cast<Page>().SelectMany(p => p.Image).ToArray();
		}

		private static IField find(IFields fields, string fullName)
		{
			if (fields == null)
			{
				return null;
			}
			foreach (var field in fields)
			{
				var found = field.FullName == fullName ? field : find(field.Children, fullName) ?? find(field.Items, fullName) ?? find(field.Rows, fullName);
				if (found != null)
				{
					return found;
				}
			}
			return null;
		}
	}

	public class DataSetRecord : IDataSetRecord
	{
		public Dictionary<string, object> Values { get; } = new Dictionary<string, object>();

		public void AddValue(string name, object value)
		{
			Values[name] = value;
		}
	}

	public class DataSet : IDataSet
	{
		public List<DataSetRecord> Records { get; } = new List<DataSetRecord>();

		public IDataSetRecord CreateRecord()
		{
			return new DataSetRecord();
		}

		public void AddRecord(IDataSetRecord record)
		{
			Records.Add((DataSetRecord)record);
		}
	}
}
