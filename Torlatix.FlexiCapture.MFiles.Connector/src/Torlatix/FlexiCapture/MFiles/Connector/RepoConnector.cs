/*
 * Maps the generic repository operations onto the vault's web service: fields are the properties
 * of a class, and contacts are the objects of an object type. Init must run first, because it
 * creates and logs in the client that every other service call uses. Create resolves the object
 * type and the class into a ClassContext and builds the property values from the job's fields. It
 * then either checks out the first object of the same name to add a version, or creates a new
 * object, under a free name if the name is taken.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MFiles.Mfws;
using MFiles.Mfws.Structs;
using Torlatix.Connectors.Dms.ComFacade;
using Torlatix.Connectors.Dms.Models;
using Torlatix.Extensions;
using Torlatix.FlexiCapture.MFiles.Connector.Models;
using Torlatix.Infrastructure.Helpers;

namespace Torlatix.FlexiCapture.MFiles.Connector
{
    /// <summary>
    /// The M-Files side of every repository job, through the web service client. Metadata
    /// templates are classes; the folders are the vault and its object types.
    /// </summary>
    public sealed class RepoConnector : Torlatix.Connectors.Dms.Abstractions.RepositoryConnector
    {
        /// <summary>
        /// Path of the root folder; Create and GetChildFolders compare folder paths against this
        /// exact value.
        /// </summary>
        private const string RootPath = "/";

        /// <summary>
        /// Created and logged in by Init; until then it is null, so every member that calls the
        /// service fails if Init has not run.
        /// </summary>
        private MfwsClient _client;

        /// <summary>
        /// Logs in, and looks the vault up so that an unknown vault fails here.
        /// </summary>
        public override void Init(RepositoryConnectionSettings settings)
        {
            base.Init(settings);
            // The service root is the server address, passed through AddTrailingSlash, followed by
            // Constants.RestApiRootPath.
            _client = new MfwsClient(settings.Server.AddTrailingSlash() + Constants.RestApiRootPath);
            _client.Login(settings.Credentials.Username, settings.Credentials.Password);
            _client.GetVaultByName(settings.Repository);
        }

        public override IEnumerable<MetadataTemplate> GetMetadataTemplates()
        {
            // Each class becomes a template whose Id is the class ID as text; GetFields parses
            // that Id back, so the templates must come from here.
            return _client.GetClasses().Select(c => new MetadataTemplate { Id = c.ID.ToString(), Name = c.Name }).ToList();
        }

        /// <summary>
        /// The class's properties, less the class property. A property of a data type that no
        /// field model holds is left out with a warning.
        /// </summary>
        public override IEnumerable<Field> GetFields(MetadataTemplate template)
        {
            // template.Id must be a class ID in decimal text, as GetMetadataTemplates produces;
            // any other text makes int.Parse throw a FormatException.
            var classInfo = _client.GetClassInfo(int.Parse(template.Id));
            var fields = new List<Field>();
            // The built-in class property is skipped here and in GetContacts; Create always sets
            // it itself from the template's class.
            foreach (var def in _client.GetPropertyDefs(classInfo).Where(d => d.ID != Constants.BuiltInClassPropId))
            {
                var field = toField(def);
                if (field == null)
                {
                    Log.WriteWarningSafely($"The property '{def.Name}' of the data type '{def.DataType}' is not supported.");
                    continue;
                }
                field.Id = def.ID.ToString();
                field.Name = def.Name;
                // Required comes from the class's own association with the property, not from the
                // property definition; a property with no association is optional.
                field.IsRequired = classInfo.AssociatedPropertyDefs.Any(a => a.PropertyDef == def.ID && a.Required);
                fields.Add(field);
            }
            return fields;
        }

        public override Folder GetRootFolder()
        {
            // The root's Id is the repository name from the settings, not a numeric ID.
            return new Folder { Id = ConnectionSettings.Repository, Path = RootPath };
        }

        /// <summary>
        /// The root holds one folder per object type; an object type's folder has no children.
        /// </summary>
        public override IEnumerable<Folder> GetChildFolders(Folder folder)
        {
            // Any path other than the root, such as "/Customer", yields an empty list, so the tree
            // is only two levels deep.
            if (folder.Path != RootPath)
            {
                return new List<Folder>();
            }
            // Example: an object type named Customer with ID 101 becomes a folder with Id "101"
            // and Path "/Customer"; Create later trims the slash to find the type by name.
            return _client.GetObjectTypes().Select(t => new Folder { Id = t.ID.ToString(), Path = RootPath + t.Name }).ToList();
        }

        /// <summary>
        /// Creates an object of the type that the folder names (a document in the root) and of the
        /// class that the template names. An object of the same name gets a new name or a new
        /// version, as the creation policy says.
        /// </summary>
        public override File Create(Folder folder, DocumentCreationJob job)
        {
            // Example: "/" trims to "", which marks the root and so the built-in document type;
            // "/Customer" trims to "Customer".
            var typeName = folder.Path.Trim('/');
            var mfilesJob = job.ToMFilesJob(typeName, typeName.Length == 0);
            // Throws if the object type has no class named like the job's template.
            var context = getClassContext(mfilesJob);

            // The extension is dropped before the search and the naming: "Batch 7-12.tif" becomes
            // "Batch 7-12", because the object title carries no extension and the upload's
            // extension is set separately.
            var name = System.IO.Path.GetFileNameWithoutExtension(mfilesJob.Name);
            // Only objects of the same type and class count as a name conflict.
            var existing = _client.SearchObjectsByName(context.ObjType.ID, context.ObjClass, name).Items;
            ObjectVersion objectVersion;
            // With NewVersion, only the first match gets a version and it keeps its name; with any
            // other policy, a conflict leads to a new object under a free name.
            if (existing.Length > 0 && mfilesJob.CreationPolicy.NameConflictResolution == NameConflictResolution.NewVersion)
            {
                objectVersion = createVersion(existing[0], mfilesJob, getPropertyValues(context, mfilesJob, name), name);
            }
            else
            {
                if (existing.Length > 0)
                {
                    name = getFreeName(context, name);
                }
                // The property values are built after the name is settled, so the name property
                // holds the free name and not the clashing one.
                objectVersion = createObject(context, mfilesJob, getPropertyValues(context, mfilesJob, name), name);
            }

            // The path joins the folder path, without its trailing slash, to the name: the root
            // gives "/Batch 7-12", and "/Customer" gives "/Customer/Batch 7-12".
            return new File
            {
                Id = objectVersion.ObjVer.ID.ToString(),
                Path = folder.Path.TrimEnd('/') + "/" + name,
                Url = _client.GetUrl(objectVersion)
            };
        }

        /// <summary>
        /// Every object of every class of the object type named like the contact type, each
        /// property value (but the class) as a text field value.
        /// </summary>
        public override IEnumerable<Contact> GetContacts(ContactType type)
        {
            // The enum name of the contact type must equal the name of an object type.
            var objType = _client.GetObjectTypeByName(type.ToString());
            // Cache of property definitions by ID, shared across all objects, so each definition
            // is fetched once per call.
            var propertyDefs = new Dictionary<int, PropertyDef>();
            var contacts = new List<Contact>();
            foreach (var objClass in _client.GetClasses(objType.ID))
            {
                // An empty prefix matches every object of the class.
                foreach (var objectVersion in _client.SearchObjectsByPrefix(objType.ID, objClass, string.Empty).Items)
                {
                    var fields = new List<FieldValue>();
                    foreach (var value in _client.GetPropertyVals(objectVersion).Where(v => v.PropertyDef != Constants.BuiltInClassPropId))
                    {
                        if (!propertyDefs.ContainsKey(value.PropertyDef))
                        {
                            propertyDefs[value.PropertyDef] = _client.GetPropertyDef(value.PropertyDef);
                        }
                        // Every value, whatever its data type, becomes a text field that holds the
                        // service's display text.
                        fields.Add(new StringFieldValue { Name = propertyDefs[value.PropertyDef].Name, FirstValue = value.TypedValue.DisplayValue });
                    }
                    // One contact per object; an object that has only the class property gets an
                    // empty field list.
                    contacts.Add(new Contact { Fields = fields });
                }
            }
            return contacts;
        }

        /// <summary>
        /// Maps a data type to an empty field model of the matching kind; the caller sets Id, Name
        /// and IsRequired. Returns null for any type not listed.
        /// </summary>
        private Field toField(PropertyDef def)
        {
            switch (def.DataType)
            {
                case MFDataType.Text:
                case MFDataType.MultiLineText:
                    return new StringField();
                case MFDataType.Integer:
                case MFDataType.Integer64:
                    return new Int64Field();
                case MFDataType.Floating:
                    return new DecimalField();
                case MFDataType.Date:
                case MFDataType.Timestamp:
                    return new DateTimeField();
                case MFDataType.Boolean:
                    return new BooleanField();
                case MFDataType.Lookup:
                case MFDataType.MultiSelectLookup:
                    // A lookup field carries the whole value list as its items, fetched from the
                    // service once for each such property.
                    return new ListField
                    {
                        IsMultiValue = def.DataType == MFDataType.MultiSelectLookup,
                        Items = _client.GetValueListItems(def.ValueList).Items.Select(i => new ListFieldItem { Name = i.Name }).ToList()
                    };
                default:
                    return null;
            }
        }

        /// <summary>
        /// The object type of the job (documents for the root) and its class that the job's
        /// template names.
        /// </summary>
        private ClassContext getClassContext(MFilesObjectCreationJob job)
        {
            // Root jobs use the built-in document object type by ID; other jobs look the type up
            // by the folder's name.
            var objType = job.IsRoot ? _client.GetObjectType(Constants.BuiltInDocumentObjectTypeId) : _client.GetObjectTypeByName(job.ObjectTypeName);
            // Class names are compared without case, and the first match wins.
            var objClass = _client.GetClasses(objType.ID).FirstOrDefault(c => c.Name.EqualsNoCase(job.Template.Name));
            if (objClass == null)
            {
                throw new InvalidOperationException($"The object type '{objType.Name}' has no class '{job.Template.Name}'.");
            }
            // The class info, with its associated property list, is fetched once and reused to get
            // the property definitions.
            var classInfo = _client.GetClassInfo(objClass.ID);
            return new ClassContext
            {
                ObjType = objType,
                ObjClass = objClass,
                ExtObjClass = classInfo,
                PropertyDefs = _client.GetPropertyDefs(classInfo)
            };
        }

        /// <summary>
        /// Each job field as the value of the class's property of that name, then the class, the
        /// name and the single-file flag. A field with no such property is skipped with a warning.
        /// </summary>
        private PropertyValue[] getPropertyValues(ClassContext context, MFilesObjectCreationJob job, string name)
        {
            var values = new List<PropertyValue>();
            foreach (var field in job.Fields)
            {
                // Field names match property names without case, and the first matching definition
                // is used.
                var def = context.PropertyDefs.FirstOrDefault(d => d.Name.EqualsNoCase(field.Name));
                if (def == null)
                {
                    Log.WriteWarningSafely($"The class '{context.ObjClass.Name}' has no property '{field.Name}'. The field is skipped.");
                    continue;
                }
                values.Add(new PropertyValue { PropertyDef = def.ID, TypedValue = toTypedValue(def, field) });
            }

            // The class, name and single-file values are appended after the mapped ones, so they
            // are always sent, even when no field maps. SingleFile is true only for exactly one
            // content item: one item gives true, while zero or three give false.
            return values.Concat(
                new PropertyValue { PropertyDef = Constants.BuiltInClassPropId, TypedValue = new TypedValue { DataType = MFDataType.Lookup, Lookup = new Lookup { Item = context.ObjClass.ID } } },
                new PropertyValue { PropertyDef = context.ObjClass.NamePropertyDef, TypedValue = new TypedValue { DataType = MFDataType.Text, Value = name } },
                new PropertyValue { PropertyDef = Constants.BuiltInSingleFilePropId, TypedValue = new TypedValue { DataType = MFDataType.Boolean, Value = job.Content.Count == 1 } }
            ).ToArray();
        }

        /// <summary>
        /// Converts the field's first value to the property's wire form; only multi-select lookups
        /// use every value.
        /// </summary>
        private TypedValue toTypedValue(PropertyDef def, FieldValue field)
        {
            // A scalar value is wrapped in a one-item array so that both shapes are handled alike;
            // a null scalar becomes an array holding null.
            var values = field.ValuesAsObject as object[] ?? new[] { field.ValuesAsObject };
            var value = values[0];
            var typedValue = new TypedValue { DataType = def.DataType };
            // A null first value yields a typed value that carries only its data type.
            if (value == null)
            {
                return typedValue;
            }
            switch (def.DataType)
            {
                case MFDataType.Integer:
                case MFDataType.Integer64:
                    typedValue.Value = Convert.ToInt64(value);
                    break;
                case MFDataType.Floating:
                    typedValue.Value = Convert.ToDouble(value);
                    break;
                case MFDataType.Date:
                    // A Date sends only the day, in year-month-day form; a Timestamp also sends
                    // the time, to the second.
                    typedValue.Value = Convert.ToDateTime(value).ToString("yyyy-MM-dd");
                    break;
                case MFDataType.Timestamp:
                    typedValue.Value = Convert.ToDateTime(value).ToString("yyyy-MM-ddTHH:mm:ssZ");
                    break;
                case MFDataType.Boolean:
                    typedValue.Value = Convert.ToBoolean(value);
                    break;
                case MFDataType.Lookup:
                    // A single lookup sends the ID of the value-list item whose name equals the
                    // value, ignoring case.
                    typedValue.Lookup = findItem(def, value);
                    break;
                case MFDataType.MultiSelectLookup:
                    // Each value is resolved separately, so one unknown name makes the whole field
                    // throw.
                    typedValue.Lookups = values.Select(v => findItem(def, v)).ToArray();
                    break;
                default:
                    // Text, and any type not listed, is sent as the value's string form.
                    typedValue.Value = Convert.ToString(value);
                    break;
            }
            return typedValue;
        }

        /// <summary>
        /// Throws if no item matches; the value list is fetched again on every call, so a
        /// multi-select with three values makes three requests.
        /// </summary>
        private Lookup findItem(PropertyDef def, object value)
        {
            var name = Convert.ToString(value);
            var item = _client.GetValueListItems(def.ValueList).Items.FirstOrDefault(i => i.Name.EqualsNoCase(name));
            if (item == null)
            {
                throw new InvalidOperationException($"The value list of the property '{def.Name}' has no item '{name}'.");
            }
            return new Lookup { Item = item.ID };
        }

        /// <summary>
        /// The first of "name (2)", "name (3)", … that no object of the class holds.
        /// </summary>
        private string getFreeName(ClassContext context, string name)
        {
            // Titles of the class's objects that start with the name; only these can clash with a
            // numbered name.
            var taken = _client.SearchObjectsByPrefix(context.ObjType.ID, context.ObjClass, name).Items.Select(o => o.Title).ToList();
            // Numbering starts at 2. Example: if "Invoice", "Invoice (2)" and "Invoice (3)" are
            // taken, the result is "Invoice (4)"; if only "Invoice (3)" is taken, the gap gives
            // "Invoice (2)".
            var number = 2;
            while (taken.Any(t => t.EqualsNoCase($"{name} ({number})")))
            {
                number++;
            }
            return $"{name} ({number})";
        }

        /// <summary>
        /// Uploads every content item first, then creates the object with those uploads and the
        /// property values in one call; each upload takes the object name as its title.
        /// </summary>
        private ObjectVersion createObject(ClassContext context, MFilesObjectCreationJob job, PropertyValue[] properties, string name)
        {
            var files = job.Content.Select(c =>
            {
                var upload = _client.UploadTemporaryFile(c.Data);
                upload.Title = name;
                // TrimStart strips a leading dot if the helper returns one, so ".pdf" is sent as
                // "pdf".
                upload.Extension = MimeTypeHelper.GetFileExtension(c.MimeType).TrimStart('.');
                return upload;
            }).ToArray();
            return _client.CreateObject(context.ObjType.ID, new ObjectCreationInfo { PropertyValues = properties, Files = files });
        }

        /// <summary>
        /// Checks the object out, replaces its first file (or adds one), adds the other files, sets
        /// the properties and checks it in. On failure the check-out is undone.
        /// </summary>
        private ObjectVersion createVersion(ObjectVersion existing, MFilesObjectCreationJob job, PropertyValue[] properties, string name)
        {
            // Every later call works on the version returned by the call before it, so
            // objectVersion always holds the latest checked-out state.
            var objectVersion = _client.SetCheckOutStatus(existing, MFCheckOutStatus.CheckedOutToMe);
            try
            {
                var contents = job.Content.ToList();
                for (var i = 0; i < contents.Count; i++)
                {
                    // Only the first content item may replace a file. Example: three items on an
                    // object with one file replace that file and add two more; on an object with
                    // no files, all three are added.
                    objectVersion = i == 0 && objectVersion.Files.Length > 0
                        ? _client.ReplaceFile(objectVersion, objectVersion.Files[0].ID, contents[i].Data)
                        : _client.AddFile(objectVersion, contents[i].Data, name);
                }
                // The properties are set after the files, on the checked-out version, and before
                // the check-in.
                objectVersion = _client.SetPropertyVals(objectVersion, properties);
                return _client.SetCheckOutStatus(objectVersion, MFCheckOutStatus.CheckedIn);
            }
            catch (Exception e)
            {
                // The undo uses the latest version reached; the error is then rethrown, wrapped
                // with the object's name.
                _client.UndoCheckOut(objectVersion);
                throw new InvalidOperationException($"Failed to create a new version of the object '{name}'.", e);
            }
        }
    }
}
