// Stand-in for the capture host's scripting interfaces (TORLATIX.FlexiCapture): not the host.
// It holds only the members that the connector uses; Classes.cs implements them in memory.
using System.Collections.Generic;

namespace TORLATIX.FlexiCapture
{
	public enum TExportFieldType
	{
		EFT_String,
		EFT_Numeric,
		EFT_DateTime,
		EFT_Time,
		EFT_CheckMark,
		EFT_MultichoiceFieldValue,
		EFT_AlphabeticExplanatoryNote,
		EFT_GraphicalSignature,
		EFT_Group,
		EFT_ItemsGroup,
		EFT_RepeatingGroup,
		EFT_Table,
		EFT_TableColumn
	}

	public enum TImageCompressionType
	{
		ICT_TIFF_CCITT_G4
	}

	public enum TPdfAVersion
	{
		PAV_NONE
	}

	public enum TPdfTextSearchAreaType
	{
		PTSAT_NONE
	}

	public interface IProcessingCallback
	{
		void ReportError(string message);

		void ReportWarning(string message);

		void ReportMessage(string message);
	}

	public interface IDocumentDefinitionInfo
	{
		string Name { get; }
	}

	public interface IProject
	{
		string Name { get; }

		string ExportRootPath { get; }
	}

	public interface IProperty
	{
		string Name { get; }

		string Value { get; }
	}

	public interface IProperties : IEnumerable<IProperty>
	{
		string Get(string name);
	}

	public interface IBatch
	{
		string Name { get; }

		string BatchTypeName { get; }

		IProject Project { get; }

		IProperties Properties { get; }

		IProperties RegistrationProperties { get; }
	}

	public interface IField
	{
		string Name { get; }

		string FullName { get; }

		TExportFieldType Type { get; }

		object Value { get; }

		string Text { get; }

		bool IsExportable { get; }

		bool IsVisible { get; }

		IFields Rows { get; }

		IFields Items { get; }

		IFields Children { get; }
	}

	public interface IFields : IEnumerable<IField>
	{
		int Count { get; }
	}

	public interface IExportFieldsToRedact
	{
		string PlainList { get; set; }

		void Add(IField field);

		void Clean();
	}

	public interface IExportImageSavingOptions
	{
		bool AddProperFileExt { get; set; }

		string ColorType { get; set; }

		IExportFieldsToRedact FieldsToRedact { get; }

		string Format { get; set; }

		TImageCompressionType ImageCompressionType { get; set; }

		TPdfAVersion PdfAVersion { get; set; }

		TPdfTextSearchAreaType PdfTextSearchArea { get; set; }

		int Quality { get; set; }

		string RecognitionLanguages { get; set; }

		int Resolution { get; set; }

		bool SaveAttachmentsToPdf { get; set; }

		bool ShouldOverwrite { get; set; }

		bool UseMRC { get; set; }
	}

	public interface IPage
	{
		string ImageSourceFileSubPath { get; }

		void SaveAs(string path, IExportImageSavingOptions options);
	}

	public interface IPages : IEnumerable<IPage>
	{
		IPage this[int index] { get; }
	}

	public interface IDocument
	{
		string Id { get; }

		string DefinitionName { get; }

		IDocumentDefinitionInfo DocumentDefinition { get; }

		IBatch Batch { get; }

		IFields Sections { get; }

		IPages Pages { get; }

		IProperties Properties { get; }

		object IndexedItemValue(string name);

		IField Field(string fullName);

		byte[] SaveAsStream(IExportImageSavingOptions options);
	}

	public interface IDataSetRecord
	{
		void AddValue(string name, object value);
	}

	public interface IDataSet
	{
		IDataSetRecord CreateRecord();

		void AddRecord(IDataSetRecord record);
	}
}
