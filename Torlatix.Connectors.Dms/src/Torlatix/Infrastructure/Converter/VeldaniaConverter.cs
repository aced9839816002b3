using Torlatix.Connectors.Dms.ComFacade;
using Torlatix.Connectors.Dms.Extensions;
using Torlatix.Connectors.Dms.Models;
using Torlatix.Infrastructure.Logging;
using TORLATIX.FlexiCapture;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using MetadataTemplate = Torlatix.Connectors.Dms.Models.MetadataTemplate;
using FieldValue = Torlatix.Connectors.Dms.Models.FieldValue;
using IField = TORLATIX.FlexiCapture.IField;
using Folder = Torlatix.Connectors.Dms.Models.Folder;
using DocumentCreationPolicy = Torlatix.Connectors.Dms.Models.DocumentCreationPolicy;
using System.IO;

namespace Torlatix.Infrastructure.Converter
{
    /// <summary>
    /// Keeps no per-document state: every call builds its own Replacer and collections, so the only
    /// shared state is the two properties the caller sets.
    /// </summary>
    internal class VeldaniaConverter
    {
        /// <summary>
        /// Logger. Type of <see cref="VeldaniaLog"/>.
        /// </summary>
        public ILog Log { get; set; }

        /// <summary>
        /// Connector settings. Type of <see cref="IConnectorSettings"/>
        /// </summary>
        public IConnectorSettings ConnectorSettings { get; set; }

        /// <summary>
        /// <see cref="VeldaniaConverter"/> constructor with default log initializing.
        /// <see cref="NoneLog"/>.
        /// </summary>
        public VeldaniaConverter()
        {
            // Only the logger gets a default; ConnectorSettings stays null until assigned, and
            // both public methods read it.
            Log = new NoneLog();
        }

        /// <summary>
        /// Convert <see cref="IDocument"/> to <see cref="DocumentCreationJob"/>
        /// </summary>
        /// <param name="document">The document for conversion.
        /// Type of <see cref="IDocument"/></param>
        /// <param name="options"></param>
        /// <returns><see cref="DocumentCreationJob"/></returns>
        public DocumentCreationJob ToDocumentCreationJob(IDocument document, IExportImageSavingOptions options)
        {
            Log.WriteInformation("Extracting the data...");
            
                if(document.Sections != null)
                {
                    Log.WriteInformation($"Number of document sections: {document.Sections.Count}");
                }
                else
                {
                    Log.WriteInformation($"Document sections is null");
                }
            // Sections are flattened first. Each exportable leaf becomes a FieldValue with its [n]
            // indexes removed from the name, and values with the same name are merged into one
            // entry. getMappedFields then keeps only the fields named in FieldPairs, renamed to
            // their DMS names.
            var flexiCaptureMetadata = getMappedFields(getFieldsValue(document.Sections));
            Log.WriteInformation($"Number of metadata: {flexiCaptureMetadata.Count}");
            
            
            foreach (IOption specificOption in ConnectorSettings.DmsSpecificOptions)
            {
                Log.WriteInformation($"Dms Specific Option name: {specificOption.Name}, Value: {specificOption.Value}");
            }
            foreach (FieldValue item in flexiCaptureMetadata)
            {
                Log.WriteInformation($"DmsField: {item}.");
            }

            // An explicit options argument wins over the connector-wide ExportImageSavingOptions;
            // validateOptions only warns and changes nothing.
            var exportOptions = options ?? ConnectorSettings.ExportImageSavingOptions;
            validateOptions(exportOptions);

            // The extension comes from the Format text. For example, file name 'Invoice_42' with
            // Format 'pdf' and AddProperFileExt set gives 'Invoice_42.pdf'; an unrecognised format
            // appends an empty extension.
            var documentName = exportOptions.AddProperFileExt
                ? getFileName(document) + getExtension(exportOptions)
                : getFileName(document);

            var template = getTemplate(document);
            // The content list is empty unless SaveDocumentImages is set.
            var content = getFilesContent(document, exportOptions);

            Log.WriteInformation("The data was successfully extracted.");
            // CustomDmsSettings is built with ToDictionary, so two DMS-specific options with the
            // same name throw ArgumentException here. Only NameConflictResolution is carried over
            // from the destination's creation policy.
            return new DocumentCreationJob
            {
                Template = template,
                Name = documentName,
                Fields = flexiCaptureMetadata,
                Content = content,
                DocumentDefinition = document.DocumentDefinition.Name,
                BatchProperties = document.Batch.RegistrationProperties.ToProperties(),
                CustomDmsSettings = ConnectorSettings.DmsSpecificOptions.ToDictionary(item => item.Name, item => item.Value),
                CreationPolicy = new DocumentCreationPolicy
                {
                    NameConflictResolution = ConnectorSettings.DmsDocumentDestination.CreationPolicy.NameConflictResolution
                }
            };
        }

        /// <summary>
        /// Convert <see cref="IDocument"/> to <see cref="Folder"/>
        /// </summary>
        /// <param name="document">The document. Type of <see cref="IDocument"/></param>
        /// <returns><see cref="Folder"/></returns>
        public Folder ToFolder(IDocument document)
        {
            // The destination FolderPath is passed through a Replacer built for this document, the
            // same way getFileName and getTemplate treat the file name and the template name.
            var replacement = new Replacer(document);
            return new Folder
            {
                Path = replacement.Replace(ConnectorSettings.DmsDocumentDestination.FolderPath)
            };
        }

        /// <summary>
        /// Get file name
        /// </summary>
        /// <param name="document">The document. Type of <see cref="IDocument"/></param>
        /// <returns>File name</returns>
        private string getFileName(IDocument document)
        {
            var replacement = new Replacer(document);
            return replacement.Replace(ConnectorSettings.DmsDocumentDestination.FileName);
        }

        /// <summary>
        /// Get <see cref="MetadataTemplate"/>
        /// </summary>
        /// <param name="document">The document. Type of <see cref="IDocument"/></param>
        /// <returns><see cref="MetadataTemplate"/></returns>
        private MetadataTemplate getTemplate(IDocument document)
        {
            var replacement = new Replacer(document);
            // ToModel gives the template model; only its Name is run through the Replacer.
            var template =
                Torlatix.Connectors.Dms.ComFacade.MetadataTemplate.ToModel(ConnectorSettings.MappedFields.DmsMetadataTemplate);
            template.Name = replacement.Replace(template.Name);
            return template;
        }

        /// <summary>
        /// Saves document image to a stream.
        /// </summary>
        /// <param name="document">The document. Type of <see cref="IDocument"></see></param>
        /// <param name="options"></param>
        /// <returns></returns>
        private ICollection<FileContent> getFilesContent(IDocument document, IExportImageSavingOptions options)
        {
            var images = new List<FileContent>();
            // Formats whose MIME type is TIFF, PDF or PCX are saved once for the whole document as
            // one FileContent. Any other format gives one FileContent per page, in page order.
            if (ConnectorSettings.SaveDocumentImages)
            {
                // The COM-ready options are built before the format check, but
                // canBeSaveAsMultipageFile reads the original options; both carry the same Format
                // string.
                var options_com = getComOptions(document, options);
                if (canBeSaveAsMultipageFile(options))
                {
                    images.Add(new FileContent
                    {
                        Data = saveAsStreamWithOptions(document, options_com),
                        MimeType = getMimeType(options_com)
                    });
                }
                else
                {
                    foreach (IPage page in document.Pages)
                    {
                        images.Add(new FileContent
                        {
                            Data = saveAsStream(page, options_com),
                            MimeType = getMimeType(options_com)
                        });
                    }
                }
            }

            return images;
        }

        /// <summary>
        /// Whole-document save used for multipage formats: SaveAsStream returns the bytes directly,
        /// with no temporary file.
        /// </summary>
        private byte[] saveAsStreamWithOptions(IDocument document, IExportImageSavingOptions options)
        {
            return document.SaveAsStream(options);
        }

        /// <summary>
        /// Gets MimeType for chosen format 
        /// </summary>
        /// <param name="options">Save options</param>
        /// <returns>MimeType</returns>
        private string getMimeType(IExportImageSavingOptions options)
        {
            // The first key found as a substring of Format, ignoring case, decides the type, so
            // order matters. 'jpg2000' is tried before 'jpg' and maps to image/jp2, and 'TIFF'
            // matches 'tif'.
            var dictionary = new Dictionary<string, string>
            {
                { "tif", "image/tiff" },
                { "jpeg", "image/jpeg" },
                { "jpg2000", "image/jp2" },
                { "jpg", "image/jpeg" },
                { "bmp", "image/bmp" },
                { "png", "image/png" },
                { "pdf" ,"application/pdf" },
                { "pcx" ,"image/x-pcx" }
            };
            // Fallback used when no key occurs in Format.
            var mimeType = "application/octet-stream";

            foreach (var pair in dictionary)
            {
                var format = pair.Key;
                if (options.Format.IndexOf(format, StringComparison.OrdinalIgnoreCase) == -1) continue;
                mimeType = pair.Value;
                break;
            }
            return mimeType;
        }

        /// <summary>
        /// Info's to the User about unused option's
        /// </summary>
        /// <param name="options">Save options</param>
        private void validateOptions(IExportImageSavingOptions options)
        {
            // ShouldOverwrite is not acted on by this converter; name conflicts are left to the
            // NameConflictResolution copied into the job's CreationPolicy, although getComOptions
            // still copies the flag.
            if (options.ShouldOverwrite)
            {
                Log.WriteWarning("The '{0}' property will be ignored. Please use the '{1}' property", nameof(options.ShouldOverwrite), nameof(NameConflictResolution));
            }
        }

        /// <summary>
        /// Checks: can the format save as multipage file.
        /// </summary>
        /// <param name="options">Save option.</param>
        /// <returns></returns>
        private bool canBeSaveAsMultipageFile(IExportImageSavingOptions options)
        {
            // Decided by the MIME type, so any Format containing 'tif', 'pdf' or 'pcx' in any case
            // counts as multipage.
            var mimeType = getMimeType(options).ToLower();
            if (mimeType == "image/tiff" || mimeType == "application/pdf" || mimeType == "image/x-pcx")
            {
                return true;
            }
            return false;
        }

        private IExportImageSavingOptions getComOptions(IDocument document, IExportImageSavingOptions options)
        {
            // Only an object whose runtime type has the full name of ExportImageSavingOptions is
            // copied into a fresh object from FCTools.NewImageSavingOptions. Any other
            // implementation is returned as is, and saveAsStream later changes that same object.
            if (typeof(ExportImageSavingOptions).FullName != options.GetType().FullName)
            {
                return options;
            }
            IExportImageSavingOptions options_com = FCTools.NewImageSavingOptions();
            options_com.AddProperFileExt = options.AddProperFileExt;
            options_com.ColorType = options.ColorType;
            options_com.Format = options.Format;
            options_com.ImageCompressionType = options.ImageCompressionType;
            options_com.PdfAVersion = options.PdfAVersion;
            options_com.Quality = options.Quality;
            options_com.RecognitionLanguages = options.RecognitionLanguages;
            options_com.Resolution = options.Resolution;
            options_com.SaveAttachmentsToPdf = options.SaveAttachmentsToPdf;
            options_com.ShouldOverwrite = options.ShouldOverwrite;
            options_com.UseMRC = options.UseMRC;

            // PlainList holds field names joined by ExportFieldsToRedact.Separator. Empty pieces
            // are dropped, and each name is looked up with document.Field and added to the new
            // object's FieldsToRedact; two names joined by the separator add two fields.
            if (!string.IsNullOrEmpty(options.FieldsToRedact.PlainList))
            {
                var FieldsToRedactList = options.FieldsToRedact.PlainList.Split(new char[] { ExportFieldsToRedact.Separator }, StringSplitOptions.RemoveEmptyEntries);
                foreach (var item in FieldsToRedactList)
                {
                    options_com.FieldsToRedact.Add(document.Field(item));
                }
            }
            return options_com;
        }

        /// <summary>
        /// Get extension
        /// </summary>
        /// <param name="options">Save option.</param>
        /// <returns></returns>
        private string getExtension(IExportImageSavingOptions options)
        {
            // Unlike getMimeType, this uses Contains, which is case-sensitive, so Format 'PDF'
            // gets MIME type application/pdf but an empty extension. 'jpg2000' is tried before
            // 'jpg' and gives '.jp2'; both 'jpeg' and 'jpg' give '.jpeg'.
            var dictionary = new Dictionary<string, string>
            {
                { "tif", ".tif" },   
                { "jpeg", ".jpeg" }, 
                { "jpg2000", ".jp2" },
                { "jpg", ".jpeg" },
                { "bmp",".bmp" },
                { "pcx",".pcx" },
                { "png",".png" },
                { "pdf", ".pdf" }
            };

            foreach (var pair in dictionary)
            {
                if (options.Format.Contains(pair.Key))
                {
                    return pair.Value;
                }
            }
            
            return string.Empty;
        }

        /// <summary>
        /// Recursion step for one field: parseField appends everything found under it to a new
        /// list, which the IFields overload then merges into its own list.
        /// </summary>
        private IList<FieldValue> getFieldsValue(IField field)
        {
            var metadata = new List<FieldValue>();
            parseField(field, metadata);
            return metadata;
        }

        private void parseField(IField field, List<FieldValue> metadata)
        {
            // Groups and tables are containers and are descended into, table columns and graphical
            // signatures add nothing, and every other type is treated as a leaf value.
            switch (field.Type)
            {
                case TExportFieldType.EFT_Group:
                case TExportFieldType.EFT_ItemsGroup:
                case TExportFieldType.EFT_RepeatingGroup:
                    parseGroup(field, metadata);
                    break;
                case TExportFieldType.EFT_Table:
                    parseTable(field, metadata);
                    break;
                case TExportFieldType.EFT_TableColumn:
                case TExportFieldType.EFT_GraphicalSignature:
                    break;
                default:
                    extractMetadataFromField(field, metadata);
                    break;
            }
        }

        private object getSafeValue(IField field)
        {
            // DBNull becomes null, which the Convert calls in getFieldValue turn into defaults: 0
            // for numbers and times, false for check marks and an empty string for strings.
            if (field.Value.GetType() != typeof(DBNull))
            {
                return field.Value;
            }
            return null;
        }

        private void parseTable(IField element, List<FieldValue> metadata)
        {
            // Rows are walked as an ordinary field collection; the returned list is already merged
            // by name and is appended here without further merging.
            metadata.AddRange(getFieldsValue(element.Rows));
        }

        private void parseGroup(IField element, List<FieldValue> metadata)
        {
            // Items and Children are each skipped when null. Their two lists are appended side by
            // side, and duplicate names across them are merged later by the caller's IFields loop.
            if (element.Items != null)
            {
                metadata.AddRange(getFieldsValue(element.Items));
            }
            if (element.Children != null)
            {
                metadata.AddRange(getFieldsValue(element.Children));
            }
        }

        private FieldValue getFieldValue(IField field)
        {
            switch (field.Type)
            {
                case TExportFieldType.EFT_MultichoiceFieldValue:
                    {
                        // A value containing ';' becomes a multi-value entry, e.g. 'Red;Blue'
                        // gives Values ['Red','Blue'], while a single item falls through to
                        // FirstValue. Empty pieces are kept, so 'Red;' counts as two values.
                        var values = field.Value.ToString().Split(';').ToList();

                        if (values.Count > 1)
                        {
                            return new StringFieldValue
                            {
                                Name = getSimplifiedFullName(field),
                                Values = values
                            };
                        }

                        return new StringFieldValue
                        {
                            Name = getSimplifiedFullName(field),
                            FirstValue = Convert.ToString(getSafeValue(field))
                        };
                    }
                // Time values are stored as decimals, not as DateTime.
                case TExportFieldType.EFT_Time:
                    return new DecimalFieldValue
                    {
                        Name = getSimplifiedFullName(field),
                        FirstValue = Convert.ToDecimal(getSafeValue(field))
                    };
                case TExportFieldType.EFT_DateTime:
                    {
                        // Null is kept as null here, unlike the numeric cases. Other values are
                        // converted with ToUniversalTime, which treats a value of unspecified kind
                        // as local time.
                        var value = getSafeValue(field);
                        return new DateTimeFieldValue
                        {
                            Name = getSimplifiedFullName(field),
                            FirstValue = value == null ? default(DateTime?) : Convert.ToDateTime(value).ToUniversalTime()
                        };
                    }
                case TExportFieldType.EFT_Numeric:
                    return new DecimalFieldValue
                    {
                        Name = getSimplifiedFullName(field),
                        FirstValue = Convert.ToDecimal(getSafeValue(field))
                    };
                case TExportFieldType.EFT_String:
                    return new StringFieldValue
                    {
                        Name = getSimplifiedFullName(field),
                        FirstValue = Convert.ToString(getSafeValue(field))
                    };
                // Uses the recognised Text rather than Value, with an empty string for null.
                case TExportFieldType.EFT_AlphabeticExplanatoryNote:
                    return new StringFieldValue
                    {
                        Name = getSimplifiedFullName(field),
                        FirstValue = field.Text ?? ""
                    };
                case TExportFieldType.EFT_CheckMark:
                    return new BooleanFieldValue
                    {
                        Name = getSimplifiedFullName(field),
                        FirstValue = Convert.ToBoolean(getSafeValue(field))
                    };
            }
            // Unsupported types are only logged; extractMetadataFromField drops the null result.
            Log.WriteWarning($"Field type '{field.Type}' is not supported.");
            return null;
        }

        private void extractMetadataFromField(IField veldaniaField, List<FieldValue> metadata)
        {
            // Non-exportable leaves are skipped with no log entry.
            if (veldaniaField.IsExportable)
            {
                var dmsField = getFieldValue(veldaniaField);
                if (dmsField != null)
                {
                    metadata.Add(dmsField);
                }
            }
        }

        /// <summary>
        /// Removes field indexes from the full name.
        /// </summary>
        /// <param name="field"></param>
        /// <returns></returns>
        private string getSimplifiedFullName(IField field)
        {
            // Example: 'Lines[2].Amount' becomes 'Lines.Amount', so the values from every row or
            // instance land under one name and are merged. FieldPairs must therefore use these
            // index-free names.
            return Regex.Replace(field.FullName, @"\[\d+\]", string.Empty);
        }

        private IList<FieldValue> getFieldsValue(IFields fields)
        {
            var metadata = new List<FieldValue>();
            // Each field's results are merged into this list by name, so the returned list has at
            // most one entry per name.
            foreach (IField field in fields)
            {
                Log.WriteInformation($"Name of field - {field.Name}" +
                                     $", Value - {field.Value}" +
                                     $", Type - {field.Type}" +
                                     $", IsExportable - {field.IsExportable}" +
                                     $", IsVisible - {field.IsVisible}");
                addFieldValuesToCollection(metadata, getFieldsValue(field));
            }

            return metadata;
        }

        private List<FieldValue> getMappedFields(IList<FieldValue> veldaniaFields)
        {
            // Nothing is merged here: a DMS name used by two pairs appears twice in the output.
            List<FieldValue> DmsFields = new List<FieldValue>();

            Log.WriteInformation($"Number of VeldaniaField: {veldaniaFields.Count}");
            foreach (var veldaniaField in veldaniaFields)
            {
                Log.WriteInformation($"VeldaniaField: {veldaniaField}.");
            }
            foreach (IFieldPair pair in ConnectorSettings.MappedFields.FieldPairs)
            {
                bool isContain = false;
                foreach (var veldaniaField in veldaniaFields)
                {
                    // Every VELDANIA field with a matching name is added as a copy under the DMS
                    // name, so one field can feed several pairs. The output follows the order of the
                    // FieldPairs, not the document, and VELDANIA fields with no pair are left out.
                    if (veldaniaField.Name == pair.VeldaniaField)
                    {
                        // The copy has the same concrete type as the source, so that type needs a
                        // public parameterless constructor. It is filled from the source through
                        // Add, the same call that merges values in addFieldValueToCollection.
                        var dmsField = (FieldValue)Activator.CreateInstance(veldaniaField.GetType());
                        dmsField.Name = pair.DmsField;
                        dmsField.Add(veldaniaField);
                        DmsFields.Add(dmsField);
                        isContain = true;
                    }
                }
                // A missing source field only causes a warning; the job is still built without it.
                if (!isContain)
                {
                    Log.WriteWarning($"The document does not contain the mapped field: {pair.VeldaniaField}.");
                }
            }

            return DmsFields;
        }

        private void addFieldValueToCollection(List<FieldValue> sourceCollection, FieldValue fieldValue)
        {
            // Matching is by exact, case-sensitive name. The first value seen for a name is stored
            // itself, and later values are passed to its Add: 'Lines.Amount' 10 and then 20 gives
            // one entry, with the second value added into the first.
            var fieldValueCollection = sourceCollection.Find(x => x.Name == fieldValue.Name);
            if (fieldValueCollection == null)
            {
                sourceCollection.Add(fieldValue);
                return;
            }

            var collectionType = fieldValueCollection.GetType();
            // A name seen with two value types, such as a number in one row and a multi-value
            // string in another, stops the whole conversion with InvalidCastException.
            if (fieldValue.GetType() != collectionType)
            {
                throw new InvalidCastException(
                    $"Type mismatch. Metadata value as {collectionType} cannot be converted to field value as {fieldValue.GetType()}. Field name '{fieldValue.Name}'");
            }

            fieldValueCollection.Add(fieldValue);
        }

        private void addFieldValuesToCollection(List<FieldValue> sourceCollection, ICollection<FieldValue> fieldValues)
        {
            // Values are merged in the order given, so each entry's values follow the document's
            // field order.
            fieldValues.ToList().ForEach(fieldValue => { addFieldValueToCollection(sourceCollection, fieldValue); }
            );
        }

        /// <summary>
        /// Saves page in specified image format.
        /// </summary>
        /// <param name="page">Page to save</param>
        /// <param name="options">Format of exported image and saving options.</param>
        /// <returns>Array with bytes of saved image.</returns>
        private byte[] saveAsStream(IPage page, IExportImageSavingOptions options)
        {
            // Each page goes through a temporary file with a random name in the temp folder,
            // carrying the extension from getExtension.
            byte[] file = new byte[0];
            var path = System.IO.Path.GetTempPath() + System.IO.Path.GetRandomFileName();
            path = System.IO.Path.ChangeExtension(path, getExtension(options));
            var addProperFileExt = options.AddProperFileExt;
            try
            {
                // This changes the options object passed in, which is the caller's own one when
                // getComOptions returned it unchanged, so its value is put back below. The path
                // already carries the extension, so the engine must save to exactly this path for
                // ReadAllBytes to find the file.
                options.AddProperFileExt = false;
                page.SaveAs(path, options);
                file = System.IO.File.ReadAllBytes(path);
            }
            finally
            {
                // The finally block restores the flag and deletes the file even when SaveAs or
                // ReadAllBytes throws; File.Delete does not throw when the file was never created.
                options.AddProperFileExt = addProperFileExt;
                System.IO.File.Delete(path);
            }
            return file;
        }
    }
}
