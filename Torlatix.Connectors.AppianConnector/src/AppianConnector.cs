/*
 * Creates documents in an Appian repository through its web API and turns the document's metadata
 * into the JSON that the API receives. RepoConnector.Create builds an AppianRepository from the
 * connection settings, creates the document, then sends the metadata using the returned
 * DocumentInfo, and maps that info to a DMS File. The JSON helpers build the upload body from the
 * job's content and the metadata body from the field values. Fields whose names contain a
 * backslash are grouped into tables of row dictionaries. Request bodies are written as UTF-8 with
 * their byte length set before the stream is opened.
 */
using Torlatix.Connectors.AppianConnector.Extensions;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Torlatix.Connectors.Dms.Models;
using Torlatix.Infrastructure.Helpers;
using System.Net;
using System.IO;
using System.Diagnostics;
using Torlatix.Connectors.Dms.Infrastructure;
using Torlatix.Connectors.AppianConnector.Models;
using Newtonsoft.Json;
using System.Globalization;

namespace Torlatix.Connectors.AppianConnector
{
    using Properties;

    /// <summary>
    /// Shared string constants for endpoint paths, request settings and field naming.
    /// </summary>
    internal class Const
    {
        public Const() { }

        public static readonly string EndpointPrefix = @"/suite/webapi/";
        public static readonly string UploadDocument = @"UploadDocument";
        /// <summary>
        /// Ends with the parameter's equals sign, so a record type name can be appended directly
        /// after it.
        /// </summary>
        public static readonly string CreateRecord = @"CreateRecord?RecordTypeName=";
        public static readonly string HttpMethod = @"POST";
        public static readonly string UserAgent = @".NET Framework Test Client";
        public static readonly string ContentType = @"application/json; charset=UTF-8";
        public static readonly string HeaderAuthorization = @"AUTHORIZATION";
        public static readonly string PropertyNameFolderId = @"FolderId";
        /// <summary>
        /// A verbatim single backslash; a field name containing it, such as "Items\Qty", is treated
        /// as a table column.
        /// </summary>
        public static readonly string FieldSeparator = @"\";
    }

    public sealed class RepoConnector : Dms.Abstractions.RepositoryConnector
    {
        #region IDisposable Support
        /// <summary>
        /// Set on the first Dispose call so that later calls return before reaching the base class
        /// again.
        /// </summary>
        private bool disposedValue;
        #endregion

        #region GetChildFolders
        public override IEnumerable<Folder> GetChildFolders(Folder folder)
        {
            throw new NotImplementedException();
        }
        #endregion

        #region GetFields
        public override IEnumerable<Field> GetFields(MetadataTemplate template)
        {
            throw new NotImplementedException();
        }
        #endregion

        #region GetMetadataTemplates
        public override IEnumerable<MetadataTemplate> GetMetadataTemplates()
        {
            throw new NotImplementedException();
        }
        #endregion

        #region GetRootFolder
        public override Folder GetRootFolder()
        {
            throw new NotImplementedException();
        }
        #endregion

        #region Create
        public override Dms.Models.File Create(Folder folder, DocumentCreationJob job)
        {
            // Validation runs before the try block, so its failures reach the caller unwrapped
            // instead of as DmsConnectorException.
            Validator.Default.ValidateParam(folder, "folder");
            Validator.Default.ValidateParam(job, "job");

            try
            {
                // A new repository is built from ConnectionSettings on each call, and no state is
                // kept between creations.
                AppianRepository repository = new AppianRepository(ConnectionSettings);
                Trace.TraceInformation(@"Creating new document on Appian...");
                DocumentInfo info = repository.CreateDocument(folder, job);
                Trace.TraceInformation(@"Document was created. Updating metadata...");
                // Must follow CreateDocument, because the metadata body needs the FolderId from
                // the returned info.
                repository.UpdateMetadata(info, job);
                Trace.TraceInformation(@"Metadata was updated.");
                return info.ToFile();
            }
            catch (Exception ex)
            {
                Trace.TraceError(@"Exception: {0}", ex);
                // Every exception from the try block is wrapped, including one that is already a
                // DmsConnectorException; the resource text is formatted with the exception and the
                // original is kept as the inner exception.
                throw new DmsConnectorException(string.Format(Resources.CreateException, ex), ex);
            }
        }
        #endregion

        #region GetContacts
        public override IEnumerable<Contact> GetContacts(ContactType type)
        {
            throw new NotImplementedException();
        }
        #endregion

        #region IDisposable Support
        protected override void Dispose(bool disposing)
        {
            if (disposedValue)
                return;

            // The flag is set before the base call, so a repeated or re-entrant call returns
            // early.
            disposedValue = true;

            base.Dispose(disposing);
        }
        #endregion
    }

    public class ServConnector : Dms.Abstractions.ServerConnector
    {
        public override IEnumerable<Repository> GetRepositories()
        {
            throw new NotImplementedException();
        }
    }
}

namespace Torlatix.Connectors.AppianConnector.Properties
{
    /// <summary>
    /// Typed access to the assembly's string resources, with the ResourceManager created on first
    /// use.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;
        private static global::System.Globalization.CultureInfo resourceCulture;

        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources()
        {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                // The lazy creation takes no lock, so concurrent first reads may each build a
                // manager, and the last assignment is kept.
                if ((resourceMan == null))
                {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Torlatix.Connectors.AppianConnector.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture
        {
            get
            {
                // While this is null, ResourceManager lookups use the current UI culture.
                return resourceCulture;
            }
            set
            {
                resourceCulture = value;
            }
        }

        internal static string CreateException
        {
            get
            {
                // The returned text is used as a format string whose argument is the caught
                // exception.
                return ResourceManager.GetString("CreateException", resourceCulture);
            }
        }
    }
}

namespace Torlatix.Connectors.AppianConnector.Models
{
    public class FileContent
    {
        #region Properties
        public string Data { get; set; }
        public string Extension { get; set; }
        #endregion
    }

    /// <summary>
    /// Body of the upload request; Newtonsoft writes the property names as the JSON keys.
    /// </summary>
    public class DocumentCreatingQuery
    {
        #region Properties
        public string Name { get; set; }
        public string Extension { get; set; }
        public List<FileContent> Content { get; set; }
        public string Repository { get; set; }
        public string ParentFolder { get; set; }
        #endregion
    }

    /// <summary>
    /// Read from the upload response; FolderId becomes the first entry of the metadata body.
    /// </summary>
    public class DocumentInfo
    {
        #region Properties
        public string FolderId { get; set; }
        public string Id { get; set; }
        public string Path { get; set; }
        public string Url { get; set; }
        public bool IsNew { get; set; }
        #endregion

        /// <summary>
        /// Only Id, Path and Url are carried over; FolderId and IsNew are dropped.
        /// </summary>
        public Dms.Models.File ToFile()
        {
            return new Dms.Models.File()
            {
                Id = Id,
                Path = Path,
                Url = Url
            };
        }
    }
}

namespace Torlatix.Connectors.AppianConnector.Extensions
{
    static public class HttpWebRequestExtensions
    {
        static public void AddJsonBody(this HttpWebRequest request, string json)
        {
            byte[] byteArray = Encoding.UTF8.GetBytes(json);

            // The length is the UTF-8 byte count, not the character count: "é" is one character
            // but two bytes. It has to be set before the request stream is opened.
            request.ContentLength = byteArray.Length;

            Trace.TraceInformation(@"Getting request stream...");

            // Leaving the using block disposes the stream, which ends the request body.
            using (Stream dataStream = request.GetRequestStream())
            {
                Trace.TraceInformation(@"Writing data to stream...");
                dataStream.Write(byteArray, 0, byteArray.Length);
                Trace.TraceInformation(@"Data was written.");
                dataStream.Close();
            }
        }
    }

    static public class IDictionaryExtensions
    {
        /// <summary>
        /// Adds plain fields under their own names and turns each group of backslash-named fields
        /// into a single table entry. Duplicate keys make the dictionary's Add throw.
        /// </summary>
        static public void Add(this IDictionary<string, object> dictionary, ICollection<FieldValue> fields)
        {
            List<string> tableNames = new List<string>();
            foreach (FieldValue field in fields)
            {
                // Every table prefix met so far is remembered, so later columns of a table are passed
                // over even when other fields come between them.
                if (tableNames.Any(name => field.Name.StartsWith(name)))
                    continue;

                // "Items\Qty" starts the "Items\" table; every field with that prefix, including
                // this one, becomes a column of it.
                if (field.Name.Contains(Const.FieldSeparator))
                {
                    string tableName = getTableName(field.Name);
                    tableNames.Add(tableName);
                    dictionary.AddTable(tableName, getTable(getTableFields(tableName, fields)));
                    continue;
                }

                // A plain field goes through the single-value overload with column -1.
                dictionary.Add(field);
            }
        }
        /// <summary>
        /// Fills one table row: each column contributes its value at the given row index.
        /// </summary>
        static private void Add(this IDictionary<string, object> dictionary, ICollection<FieldValue> fields, int column)
        {
            foreach (FieldValue field in fields)
                dictionary.Add(field, column);
        }
        /// <summary>
        /// A column of -1 adds the whole value. A column of 0 or more picks that array element; a
        /// non-array value counts only for row 0. Shorter columns leave their key out of the later
        /// rows.
        /// </summary>
        static private void Add(this IDictionary<string, object> dictionary, FieldValue field, int column = -1)
        {
            if (column >= 0)
            {
                if (field.ValuesAsObject is object[])
                {
                    if ((field.ValuesAsObject as object[]).Length > column)
                        dictionary.Add(field.Name, (field.ValuesAsObject as object[])[column]);
                }
                else if (column == 0)
                    dictionary.Add(field.Name, field.ValuesAsObject);
            }
            else
            {
                // Only top-level DateTime values are turned into en-US text; values inside table
                // rows keep their raw type.
                if (field.ValuesAsObject is DateTime)
                    dictionary.Add(field.Name, ((DateTime)field.ValuesAsObject).ToString(CultureInfo.CreateSpecificCulture("en-US")));
                else
                    dictionary.Add(field.Name, field.ValuesAsObject);
            }
        }
        static private void AddTable(this IDictionary<string, object> dictionary, string name, IList<IDictionary<string, object>> table)
        {
            // The table key is the prefix without the separator, so "Items\" is stored as "Items".
            dictionary.Add(name.Replace(Const.FieldSeparator, string.Empty), table);
        }
        static private IList<IDictionary<string, object>> getTable(ICollection<FieldValue> fields)
        {
            List<IDictionary<string, object>> table = new List<IDictionary<string, object>>();
            // Rows are added in index order, one dictionary per index.
            int rows = getCountRow(fields);
            for (int i = 0; i < rows; i++)
            {
                Dictionary<string, object> record = new Dictionary<string, object>();
                record.Add(fields, i);
                table.Add(record);
            }
            return table;
        }
        static private int getCountRow(ICollection<FieldValue> fields)
        {
            // Starts at 1, so a table whose columns are all single values still gets one row.
            // Arrays of lengths 3 and 2 give 3 rows, and row 2 has no key for the shorter column.
            int value = 1;
            foreach(FieldValue field in fields)
            {
                if (field.ValuesAsObject is object[] && (field.ValuesAsObject as object[]).Length > value)
                    value = (field.ValuesAsObject as object[]).Length;
            }
            return value;
        }
        static private string getTableName(string name)
        {
            // "Items\Qty" gives "Items\"; keeping the separator stops a field such as "ItemsTotal"
            // from matching the prefix.
            return name.Split(Const.FieldSeparator.ToCharArray()).First() + Const.FieldSeparator;
        }
        static private FieldValue getColumn(string tableName, FieldValue field)
        {
            // "Items\Qty" becomes "Qty"; a deeper name like "A\B\C" under prefix "A\" becomes
            // "B\C".
            string originalName = field.Name.Remove(0, tableName.Length);
            if (field.ValuesAsObject is object[])
            {
                // The element type is chosen from the first element that is not null. OfType then
                // silently drops elements of any other type; dates keep their empty cells.
                if ((field.ValuesAsObject as object[]).FirstOrDefault(value => value != null)?.GetType() == typeof(ushort))
                    return new UInt16FieldValue() { Name = originalName, Values = (field.ValuesAsObject as object[]).OfType<ushort>().ToList() };
                else if ((field.ValuesAsObject as object[]).FirstOrDefault(value => value != null)?.GetType() == typeof(Int64))
                    return new Int64FieldValue() { Name = originalName, Values = (field.ValuesAsObject as object[]).OfType<Int64>().ToList() };
                else if ((field.ValuesAsObject as object[]).FirstOrDefault(value => value != null)?.GetType() == typeof(decimal))
                    return new DecimalFieldValue() { Name = originalName, Values = (field.ValuesAsObject as object[]).OfType<decimal>().ToList() };
                else if ((field.ValuesAsObject as object[]).FirstOrDefault(value => value != null)?.GetType() == typeof(DateTime))
                    return new DateTimeFieldValue() { Name = originalName, Values = (field.ValuesAsObject as object[]).Cast<DateTime?>().ToList() };
                else if ((field.ValuesAsObject as object[]).FirstOrDefault(value => value != null)?.GetType() == typeof(bool))
                    return new BooleanFieldValue() { Name = originalName, Values = (field.ValuesAsObject as object[]).OfType<bool>().ToList() };
                // Also reached when every element is null, because the null-conditional GetType
                // then yields null; OfType<string> keeps only string elements.
                return new StringFieldValue() { Name = originalName, Values = (field.ValuesAsObject as object[]).OfType<string>().ToList() };
            }
            if (field.ValuesAsObject is ushort)
                return new UInt16FieldValue() { Name = originalName, FirstValue = (ushort)field.ValuesAsObject };
            if (field.ValuesAsObject is Int64)
                return new Int64FieldValue() { Name = originalName, FirstValue = (Int64)field.ValuesAsObject };
            if (field.ValuesAsObject is decimal)
                return new DecimalFieldValue() { Name = originalName, FirstValue = (decimal)field.ValuesAsObject };
            // A boxed DateTime matches this nullable test.
            if (field.ValuesAsObject is DateTime?)
                return new DateTimeFieldValue() { Name = originalName, FirstValue = (DateTime?)field.ValuesAsObject };
            if (field.ValuesAsObject is bool)
                return new BooleanFieldValue() { Name = originalName, FirstValue = (bool)field.ValuesAsObject };
            // Other values become text; a null value stays null.
            return new StringFieldValue() { Name = originalName, FirstValue = field.ValuesAsObject?.ToString() };
        }
        static private ICollection<FieldValue> getTableFields(string tableName, ICollection<FieldValue> fields)
        {
            List<FieldValue> columns = new List<FieldValue>();
            foreach(FieldValue field in fields)
            {
                // Matching is by prefix on the full name, so this is the same test that the outer
                // loop uses to skip these columns later.
                if (field.Name.StartsWith(tableName))
                    columns.Add(getColumn(tableName, field));
            }
            return columns;
        }
    }
}

namespace Torlatix.Connectors.AppianConnector
{
    using Extensions;

    /// <summary>
    /// Within this namespace this class name hides Newtonsoft's JsonConvert, so the library calls
    /// below are fully qualified.
    /// </summary>
    static internal class JsonConvert
    {
        static internal string SerializeDocument(string repository, Folder folder, DocumentCreationJob job)
        {
            DocumentCreatingQuery query = new DocumentCreatingQuery()
            {
                Repository = repository,
                ParentFolder = folder.Path,
                Name = Path.GetFileNameWithoutExtension(job.Name),
                Content = new List<Models.FileContent>()
            };
            // One entry per content item, in the job's order, each carrying base64 data and its
            // own extension.
            foreach (Dms.Models.FileContent content in job.Content)
            {
                query.Content.Add(new Models.FileContent()
                {
                    Data = Convert.ToBase64String(content.Data),
                    Extension = MimeTypeHelper.GetFileExtension(content.MimeType).Replace(".", string.Empty)
                });
            }
            return Newtonsoft.Json.JsonConvert.SerializeObject(query);
        }
        static internal string SerializeMetadata(DocumentInfo info, ICollection<FieldValue> metadata)
        {
            return Newtonsoft.Json.JsonConvert.SerializeObject(getMetadata(info, metadata));
        }

        static private IDictionary<string, object> getMetadata(DocumentInfo info, ICollection<FieldValue> fields)
        {
            // FolderId goes in first, so a metadata field named "FolderId" would make the later
            // Add throw on the duplicate key.
            Dictionary<string, object> metadata = new Dictionary<string, object>()
            {
                { Const.PropertyNameFolderId, info.FolderId }
            };
            metadata.Add(fields);
            return metadata;
        }

        static internal DocumentInfo DeserializeDocumentInfo(HttpWebResponse response)
        {
            DocumentInfo info = null;
            // Disposing the reader closes the response stream, but the response object is left for
            // the caller to dispose.
            using (StreamReader reader = new StreamReader(response.GetResponseStream()))
            {
                info = Newtonsoft.Json.JsonConvert.DeserializeObject<DocumentInfo>(reader.ReadToEnd());
            }
            return info;
        }
    }
}
