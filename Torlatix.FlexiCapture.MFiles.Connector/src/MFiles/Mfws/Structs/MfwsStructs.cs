/*
 * Data contracts that carry requests and replies of the vault web service as JSON. A [DataMember]
 * with no Name is written under the property's own name, so renaming a property changes the wire
 * format. RepoConnector reads classes, property definitions, value lists and object versions
 * through these types. It also builds ObjectCreationInfo, PropertyValue and TypedValue instances
 * to create objects and to set their properties. WebServiceError and ExceptionInfo carry the
 * service's error text.
 */
using System.Runtime.Serialization;

namespace MFiles.Mfws.Structs
{
    /// <summary>
    /// JSON contracts of the web service, with the members that the client and the connector use.
    /// Member names are the JSON names.
    /// </summary>
    [DataContract]
    public class Authentication
    {
        [DataMember]
        public string Username { get; set; }

        [DataMember]
        public string Password { get; set; }
    }

    /// <summary>
    /// Wraps a single value of the given type in an object with one Value member.
    /// </summary>
    [DataContract]
    public class PrimitiveType<T>
    {
        [DataMember]
        public T Value { get; set; }
    }

    /// <summary>
    /// Envelope of list replies; RepoConnector reads Items after searches and after value-list
    /// calls.
    /// </summary>
    [DataContract]
    public class Results<T>
    {
        [DataMember]
        public T[] Items { get; set; }
    }

    [DataContract]
    public class Vault
    {
        [DataMember]
        public string Name { get; set; }
    }

    [DataContract]
    public class ObjType
    {
        [DataMember]
        public int ID { get; set; }

        [DataMember]
        public string Name { get; set; }
    }

    [DataContract]
    public class ObjectClass
    {
        [DataMember]
        public int ID { get; set; }

        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// ID of the property definition that holds an object's name; RepoConnector writes the
        /// object name to it when it creates an object or a new version.
        /// </summary>
        [DataMember]
        public int NamePropertyDef { get; set; }
    }

    [DataContract]
    public class ExtendedObjectClass : ObjectClass
    {
        /// <summary>
        /// The class's properties; the Required flag of each one becomes IsRequired on the fields
        /// that RepoConnector returns.
        /// </summary>
        [DataMember]
        public AssociatedPropertyDef[] AssociatedPropertyDefs { get; set; }
    }

    [DataContract]
    public class AssociatedPropertyDef
    {
        [DataMember]
        public int PropertyDef { get; set; }

        [DataMember]
        public bool Required { get; set; }
    }

    [DataContract]
    public class PropertyDef
    {
        [DataMember]
        public int ID { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public MFDataType DataType { get; set; }

        /// <summary>
        /// ID of the value list whose items a lookup property chooses from; RepoConnector fetches
        /// the items through it.
        /// </summary>
        [DataMember]
        public int ValueList { get; set; }
    }

    [DataContract]
    public class ValueListItem
    {
        [DataMember]
        public int ID { get; set; }

        [DataMember]
        public string Name { get; set; }
    }

    [DataContract]
    public class Lookup
    {
        /// <summary>
        /// ID of the chosen value-list item; for the class property it is the class ID instead.
        /// </summary>
        [DataMember]
        public int Item { get; set; }
    }

    /// <summary>
    /// Value holds a text, number, date or boolean; lookups go in Lookup or Lookups.
    /// </summary>
    [DataContract]
    public class TypedValue
    {
        [DataMember]
        public MFDataType DataType { get; set; }

        [DataMember]
        public object Value { get; set; }

        [DataMember]
        public Lookup Lookup { get; set; }

        [DataMember]
        public Lookup[] Lookups { get; set; }

        /// <summary>
        /// Text form of the value; contact field values are taken from it.
        /// </summary>
        [DataMember]
        public string DisplayValue { get; set; }
    }

    [DataContract]
    public class PropertyValue
    {
        [DataMember]
        public int PropertyDef { get; set; }

        [DataMember]
        public TypedValue TypedValue { get; set; }
    }

    [DataContract]
    public class ObjVer
    {
        /// <summary>
        /// Object ID; RepoConnector returns it as the created file's Id.
        /// </summary>
        [DataMember]
        public int ID { get; set; }

        [DataMember]
        public int Type { get; set; }

        [DataMember]
        public int Version { get; set; }
    }

    [DataContract]
    public class ObjectFile
    {
        /// <summary>
        /// ID used to replace an object's first file when a new version is made.
        /// </summary>
        [DataMember]
        public int ID { get; set; }
    }

    [DataContract]
    public class ObjectVersion
    {
        [DataMember]
        public ObjVer ObjVer { get; set; }

        [DataMember]
        public string Title { get; set; }

        [DataMember]
        public ObjectFile[] Files { get; set; }

        [DataMember]
        public bool SingleFile { get; set; }
    }

    [DataContract]
    public class ExtendedObjectVersion : ObjectVersion
    {
    }

    [DataContract]
    public class UploadInfo
    {
        /// <summary>
        /// Filled in by the upload call; RepoConnector then sets Title and Extension before it
        /// creates the object.
        /// </summary>
        [DataMember]
        public int UploadID { get; set; }

        [DataMember]
        public string Title { get; set; }

        [DataMember]
        public string Extension { get; set; }
    }

    [DataContract]
    public class ObjectCreationInfo
    {
        [DataMember]
        public PropertyValue[] PropertyValues { get; set; }

        [DataMember]
        public UploadInfo[] Files { get; set; }
    }

    [DataContract]
    public class ExceptionInfo
    {
        [DataMember]
        public string Message { get; set; }

        /// <summary>
        /// Nested cause; follow the chain to get the full error text.
        /// </summary>
        [DataMember]
        public ExceptionInfo InnerException { get; set; }
    }

    [DataContract]
    public class WebServiceError
    {
        [DataMember]
        public ExceptionInfo Exception { get; set; }
    }
}
