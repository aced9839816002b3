/*
 * Wraps the M-Files REST web service as a client. MfwsClient builds resource paths and request
 * bodies for vaults, structure, objects, files, properties and searches, and MfwsClientBase turns
 * each call into one HTTP request whose body is serialised as JSON or sent as a raw stream,
 * deserialising the JSON reply. Most operations come in pairs: a blocking method calls AsSync on
 * its async twin, and the async method wraps any failure in an InvalidOperationException naming
 * the identifiers involved. The Authentication token is the only shared state: LoginAsync stores
 * it and every later request sends it, so login has to come before calls the server guards.
 */
using System ;
using System . Linq ;
using System . Net ;
using System . Threading . Tasks ;
using System . IO ;
using System . Text ;
using System . Collections . Generic ;
using Torlatix . Extensions ;
using Torlatix . Connectors . MFiles . Extensions ;
using MFiles . Mfws . Structs ;
using System . Runtime . Serialization . Json ;

namespace MFiles . Mfws
{
  internal class Constants
  {
    public const string RestApiRootPath = "REST" ;
    /// <summary>
    /// Timeout and PollInterval are not read anywhere.
    /// </summary>
    public static readonly TimeSpan Timeout = TimeSpan . FromMinutes ( 5 ) ;
    public static readonly TimeSpan PollInterval = TimeSpan . FromSeconds ( 10 ) ;
    public const string BuiltInClassPropName = "Class" ;
    /// <summary>
    /// Used both to strip the class property in SetPropertyValsAsync and as the p100 class filter
    /// in the search queries.
    /// </summary>
    public const int BuiltInClassPropId = 100 ;
    /// <summary>
    /// Written as false by AllowMultiFilesAsync before a file is added.
    /// </summary>
    public const int BuiltInSingleFilePropId = 22 ;
    public const int BuiltInDocumentObjectTypeId = 0 ;
  }

  internal class MfwsClient : MfwsClientBase
  {
    public MfwsClient ( string endpoint )
      : base ( endpoint )
    {
    }

    public UploadInfo UploadTemporaryFile ( byte [] content )
    {
      // Posts the bytes as a raw stream body rather than JSON, because PerformRequestAsync copies
      // any Stream content verbatim.
      return UploadTemporaryFileAsync ( content ).AsSync () ;
    }

    public async Task<UploadInfo> UploadTemporaryFileAsync ( byte [] content )
    {
      try
      {
        // The MemoryStream only needs to live until the request body has been copied, which
        // happens inside the awaited PostAsync.
        using ( var ms = new MemoryStream ( content ) )
          return await PostAsync<UploadInfo> ( "/files", ms ) ;
      }
      catch ( Exception e )
      {
        throw new InvalidOperationException (
          string . Format (
            "Failed to temporary upload a file of the content length '{0}' bytes.",
            content . Length ),
          e ) ;
      }
    }

    public MFCheckOutStatus GetCheckOutStatus ( ObjectVersion objVer )
    {
      return GetCheckOutStatusAsync ( objVer ).AsSync () ;
    }

    public async Task<MFCheckOutStatus> GetCheckOutStatusAsync ( ObjectVersion objVer )
    {
      try
      {
        // The service answers with a wrapped primitive, so the reply is deserialised as
        // PrimitiveType and only its Value is returned.
        return ( await GetAsync<PrimitiveType<MFCheckOutStatus>> (
          string . Format (
            "/objects/{0}/{1}/latest/checkedout",
            objVer . ObjVer . Type,
            objVer . ObjVer . ID ) ) ) . Value ;
      }
      catch ( Exception e )
      {
        throw new InvalidOperationException (
          string . Format (
            "Failed to get check out status for the object '{0}' of the type '{1}'.",
            objVer . ObjVer . ID,
            objVer . ObjVer . Type ),
          e ) ;
      }
    }

    public ObjectVersion SetCheckOutStatus ( ObjectVersion objVer , MFCheckOutStatus status )
    {
      return SetCheckOutStatusAsync ( objVer , status ) . AsSync () ;
    }

    public async Task<ObjectVersion> SetCheckOutStatusAsync ( ObjectVersion objVer , MFCheckOutStatus status )
    {
      try
      {
        // PUT is not sent as a real verb; PerformRequestAsync posts it with _method=PUT appended
        // to the query string.
        return await PutAsync<ObjectVersion> (
          string . Format (
            "/objects/{0}/{1}/latest/checkedout",
            objVer . ObjVer . Type,
            objVer . ObjVer . ID ),
          new PrimitiveType<MFCheckOutStatus> () { Value = status } ) ;
      }
      catch ( Exception e )
      {
        throw new InvalidOperationException (
          string . Format (
            "Failed to set check out status '{0}' for the object '{1}' of the type '{2}'.",
            status,
            objVer . ObjVer . ID,
            objVer . ObjVer . Type ),
          e ) ;
      }
    }

    public void UndoCheckOut ( ObjectVersion objVer )
    {
      UndoCheckOutAsync ( objVer ) . AsSync () ;
    }

    public async Task UndoCheckOutAsync ( ObjectVersion objVer )
    {
      try
      {
        // Sends DELETE on the latest version of the object, tunnelled as POST with _method=DELETE.
        await DeleteAsync ( string . Format ( "/objects/{0}/{1}/latest" , objVer . ObjVer . Type , objVer . ObjVer . ID ) ) ;
      }
      catch ( Exception e )
      {
        throw new InvalidOperationException (
          string . Format (
            "Failed to undo check out for the object '{0}' of the type '{1}'.",
            objVer . ObjVer . ID,
            objVer . ObjVer . Type ),
          e ) ;
      }
    }

    public ObjectVersion CreateObject ( int objTypeId , ObjectCreationInfo creationInfo )
    {
      return CreateObjectAsync ( objTypeId , creationInfo ) . AsSync () ;
    }

    public async Task<ObjectVersion> CreateObjectAsync ( int objTypeId , ObjectCreationInfo creationInfo )
    {
      try
      {
        return await PostAsync<ObjectVersion> ( string . Format ( "/objects/{0}" , objTypeId ) , creationInfo ) ;
      }
      catch ( Exception e )
      {
        // The creation info is serialised into the message so the failing request body can be
        // inspected; a null creationInfo would throw here instead.
        throw new InvalidOperationException (
          string . Format (
            "Failed to create an object by the type '{0}' with the creation information '{1}'." ,
            objTypeId , creationInfo . ToJson () ) ,
          e ) ;
      }
    }

    public ObjectVersion AddFile ( ObjectVersion objVer , byte [] content , string name )
    {
      return AddFileAsync ( objVer , content , name ) . AsSync () ;
    }

    public async Task<ObjectVersion> AddFileAsync ( ObjectVersion objVer , byte [] content , string name )
    {
      try
      {
        // The order matters: the single-file flag is cleared first so the object can accept
        // another file, then the file is uploaded, then its title is set. The object version
        // returned by the first step is not carried forward; only the type and ID of objVer are
        // used by the upload.
        await AllowMultiFilesAsync ( objVer ) ;

        objVer = await AddFileRawAsync ( objVer , content , name ) ;

        // The newly added file is taken to be the one with the highest ID; for files with IDs 3
        // and 7 the title goes to file 7. An object with no files after the upload would make Last
        // throw.
        return await SetFileNameAsync (
          objVer ,
          objVer . Files . OrderBy ( f => f . ID ) . Last () . ID ,
          name ) ;
      }
      catch ( Exception e )
      {
        throw new InvalidOperationException ( "Failed to add file." , e ) ;
      }
    }

    public ObjectVersion ReplaceFile ( ObjectVersion objVer , int fileId , byte [] content )
    {
      return ReplaceFileAsync ( objVer , fileId , content ) . AsSync () ;
    }

    public async Task<ObjectVersion> ReplaceFileAsync ( ObjectVersion objVer , int fileId , byte [] content )
    {
      try
      {
        // The new content goes as a raw stream body to the file's content resource, so the file
        // keeps its ID and title.
        using ( var ms = new MemoryStream ( content ) )
          return await PutAsync<ObjectVersion> (
            string . Format (
              "/objects/{0}/{1}/latest/files/{2}/content" ,
              objVer . ObjVer . Type ,
              objVer . ObjVer . ID ,
              fileId ) ,
            ms ) ;
      }
      catch ( Exception e )
      {
        throw new InvalidOperationException (
          string . Format (
            "Failed to replace content of the file '{0}' in the the object '{1}' of the type '{2}'." ,
            fileId ,
            objVer . ObjVer . ID ,
            objVer . ObjVer . Type ) ,
            e ) ;
      }
    }

    public ObjectVersion SetFileName ( ObjectVersion objVer, int fileId, string name )
    {
      return SetFileNameAsync ( objVer , fileId , name ) . AsSync () ;
    }

    public async Task<ObjectVersion> SetFileNameAsync ( ObjectVersion objVer , int fileId , string name )
    {
      try
      {
        // The name is passed as a plain string, so it is serialised as a JSON string literal
        // rather than sent as raw text.
        return await PutAsync<ObjectVersion> (
          string . Format (
            "/objects/{0}/{1}/latest/files/{2}/title" ,
            objVer . ObjVer . Type ,
            objVer . ObjVer . ID ,
            fileId ) ,
          name ) ;
      }
      catch ( Exception e )
      {
        throw new InvalidOperationException (
          string . Format (
            "Failed to set the name '{0}' for the file '{1}' in the object '{2}' of the type '{3}'." ,
            name ,
            fileId ,
            objVer . ObjVer . ID ,
            objVer . ObjVer . Type ) ,
          e ) ;
      }
    }

    public PropertyValue [] GetPropertyVals ( ObjectVersion objVer )
    {
      return GetPropertyValsAsync ( objVer ) . AsSync () ;
    }

    public async Task<PropertyValue[]> GetPropertyValsAsync ( ObjectVersion objVer )
    {
      try
      {
        // Reads the properties of the latest version, whatever version objVer itself names.
        return await GetAsync<PropertyValue [] > (
          string . Format (
            "/objects/{0}/{1}/latest/properties" ,
            objVer . ObjVer . Type ,
            objVer . ObjVer . ID ) ) ;
      }
      catch ( Exception e )
      {
        throw new InvalidOperationException (
          string . Format (
            "Failed to get property values from the object '{0}' of the type '{1}'." ,
            objVer . ObjVer . ID ,
            objVer . ObjVer . Type ) ,
          e ) ;
      }
    }

    public ExtendedObjectVersion SetPropertyVals ( ObjectVersion objVer , PropertyValue [] propertyValues )
    {
      return SetPropertyValsAsync ( objVer , propertyValues ) . AsSync () ;
    }

    public async Task<ExtendedObjectVersion> SetPropertyValsAsync ( ObjectVersion objVer , PropertyValue [] propertyValues )
    {
      try
      {
        // The class property is always removed before posting, so a class can never
        // be changed through this call. An empty input array posts an empty list.
        propertyValues = propertyValues.Where ( p => p . PropertyDef != Constants . BuiltInClassPropId ) . ToArray () ;
        return await PostAsync<ExtendedObjectVersion> (
          string . Format (
            "/objects/{0}/{1}/latest/properties" ,
            objVer . ObjVer . Type ,
            objVer . ObjVer . ID ) ,
          propertyValues ) ;
      }
      catch ( Exception e )
      {
        // propertyValues here is the filtered array when the failure came from the request; if the
        // input was null, Where threw first and the null-conditional call puts an empty value in
        // the message.
        throw new InvalidOperationException (
          string . Format (
            "Failed to set property values for the object '{0}' of the type '{1}': '{2}'." ,
            objVer . ObjVer . ID ,
            objVer . ObjVer . Type ,
            propertyValues?.ToJson () ) ,
          e ) ;
      }
    }

    private async Task AllowMultiFilesAsync ( ObjectVersion objVer )
    {
      try
      {
        // Nothing is sent when the object already allows multiple files, so the call costs no
        // request in that case.
        if ( objVer . SingleFile )
        {
          var props = new [] {
            new PropertyValue () {
              PropertyDef = Constants . BuiltInSingleFilePropId ,
              TypedValue = new TypedValue()
              {
                DataType = MFDataType.Boolean,
                Value = false
              }
            }
          } ;
          // Goes through SetPropertyValsAsync, which also removes any class property; here the
          // only value is the single-file flag.
          await SetPropertyValsAsync ( objVer , props ) ;
        }
      }
      catch ( Exception e )
      {
        throw new InvalidOperationException (
          string . Format (
            "Failed to allow mutiple files for the object '{0}' of the type '{1}'." ,
            objVer . ObjVer . ID ,
            objVer . ObjVer . Type ) ,
          e ) ;
      }
    }

    private async Task<ObjectVersion> AddFileRawAsync ( ObjectVersion objVer , byte [] content , string name )
    {
      // Starts empty so the finally block has a value even if SaveToTemp fails before assigning
      // it; deleting an empty path just fails quietly inside DeleteSafely.
      string dir = "" ;
      try
      {
        string path ;
        // The content is written to disk under the caller's file name and then streamed from
        // there; the temporary directory is removed in finally whether or not the upload succeeds.
        SaveToTemp ( content , name , out dir , out path ) ;

        using ( var fs = File . OpenRead ( path ) )
          return await PostAsync<ObjectVersion> ( string . Format ( "/objects/{0}/{1}/latest/files" , objVer . ObjVer . Type , objVer . ObjVer . ID ) , fs ) ;
      }
      catch ( Exception e )
      {
        throw new InvalidOperationException (
          string . Format ( "Failed to add file to the object '{0}'." , objVer . ToJson () ) ,
          e ) ;
      }
      finally
      {
        DeleteSafely ( dir ) ;
      }
    }

    private void SaveToTemp ( byte [] content , string name , out string dir , out string path )
    {
      // A random subdirectory of the temp folder keeps concurrent uploads with the same file name
      // from colliding.
      dir = Path . Combine ( Path . GetTempPath (), Path . GetRandomFileName () ) ;
      path = Path . Combine ( dir , name ) ;

      // The trailing separator makes the prefix test match only paths inside the directory:
      // without it a sibling such as "abc1" would pass a test for directory "abc".
      string fullDir = Path . GetFullPath ( dir ) . TrimEnd ( Path . DirectorySeparatorChar , Path . AltDirectorySeparatorChar ) + Path . DirectorySeparatorChar ;
      string fullPath = Path . GetFullPath ( path ) ;
      // Rejects any name that resolves outside the new directory, such as an absolute path or one
      // climbing with "..", and any name that resolves to the directory itself. Example: name
      // "..\x.pdf" resolves into the temp folder, fails StartsWith and throws ArgumentException
      // before anything is written.
      if ( ! fullPath . StartsWith ( fullDir , StringComparison . OrdinalIgnoreCase ) || fullPath . Length == fullDir . Length )
        throw new ArgumentException ( string . Format ( "The file name '{0}' is not valid." , name ) , "name" ) ;
      // The normalised full path is used from here on, so the written file is exactly the one that
      // passed the check.
      path = fullPath ;

      // The directory must exist before WriteAllBytes, which does not create missing folders.
      Directory . CreateDirectory ( dir ) ;
      File . WriteAllBytes ( path , content ) ;
    }

    private bool DeleteSafely ( string dir )
    {
      try
      {
        // Recursive delete removes the written file together with its directory; any failure is
        // swallowed and reported only through the return value.
        Directory . Delete ( dir , true ) ;
        return true ;
      }
      catch
      {
        return false ;
      }
    }

    public Results<ObjectVersion> SearchObjectsByName ( int objTypeId , ObjectClass objClass , string name )
    {
      return SearchObjectsByNameAsync ( objTypeId , objClass , name ) . AsSync () ;
    }

    public async Task<Results<ObjectVersion>> SearchObjectsByNameAsync ( int objTypeId , ObjectClass objClass , string name )
    {
      try
      {
        // Builds a query filtering by object type (o), class (p100) and an exact match on the
        // class's name property. Example: type 0, class 5, name property 0 and name "A B" give
        // objects.aspx?o=0&p100=5&p0=A+B, since UrlEncode turns a space into "+".
        return await GetAsync<Results<ObjectVersion>> (
          "/objects.aspx?" +
          string . Format ( "o={0}&" , objTypeId ) +
          string . Format ( "p{0}={1}&" , Constants . BuiltInClassPropId , objClass . ID ) +
          string . Format ( "p{0}={1}" , objClass . NamePropertyDef , WebUtility . UrlEncode ( name ) ) ) ;
      }
      catch ( Exception e )
      {
        throw new InvalidOperationException (
          string . Format ( "Failed to search for the object with the type ID '{0}', class ID '{1}', " , objTypeId , objClass . ID ) +
          string . Format ( "name property ID '{0}' and name property value '{1}'." , objClass . NamePropertyDef , name ) , e ) ;
      }
    }

    public Results<ObjectVersion> SearchObjectsByPrefix ( int objectTypeId , ObjectClass objClass , string prefix )
    {
      return SearchObjectsByPrefixAsync ( objectTypeId , objClass , prefix ) . AsSync () ;
    }

    public async Task<Results<ObjectVersion>> SearchObjectsByPrefixAsync ( int objectTypeId , ObjectClass objClass , string prefix )
    {
      try
      {
        // Same query as the name search except for the "^=" operator on the name property, which
        // matches values beginning with the prefix.
        return await GetAsync<Results<ObjectVersion>> (
          "/objects.aspx?" +
          string . Format ( "o={0}&" , objectTypeId ) +
          string . Format ( "p{0}={1}&" , Constants . BuiltInClassPropId , objClass . ID ) +
          string . Format ( "p{0}^={1}" , objClass . NamePropertyDef , WebUtility . UrlEncode ( prefix ) ) ) ;
      }
      catch ( Exception e )
      {
        throw new InvalidOperationException (
          string . Format ( "Failed to search for the object with the type ID '{0}', class ID '{1}', " , objectTypeId , objClass . ID ) +
          string . Format ( "name property ID '{0}' and name property value that starts with the prefix '{1}'." , objClass . NamePropertyDef , prefix ) , e ) ;
      }
    }

    public void Login ( string username , string password )
    {
      LoginAsync ( username , password ) . AsSync () ;
    }

    public async Task LoginAsync ( string username , string password )
    {
      try
      {
        // The credentials go as a JSON body and the token comes back wrapped in a PrimitiveType.
        var result = await PostAsync<PrimitiveType<string>> (
          "/server/authenticationtokens" ,
          new Authentication () { Username = username , Password = password } ) ;
        // Stored on the base class so that every later request carries it in the X-Authentication
        // header.
        Authentication = result . Value ;
      }
      catch ( Exception e )
      {
        throw new InvalidOperationException ( "Failed to login." , e ) ;
      }
    }

    public Vault [] GetVaults ()
    {
      return GetVaultsAsync () . AsSync () ;
    }

    public async Task<Vault []> GetVaultsAsync ()
    {
      try
      {
        return await GetAsync<Vault []> ( "/server/vaults" ) ;
      }
      catch ( Exception e )
      {
        throw new InvalidOperationException ( "Failed to get vaults." , e ) ;
      }
    }

    public Vault GetVaultByName ( string name )
    {
      return GetVaultByNameAsync ( name ) . AsSync () ;
    }

    public async Task<Vault> GetVaultByNameAsync ( string name )
    {
      try
      {
        // First throws when no vault matches, and that error is wrapped below like any request
        // failure; with several matches the first in the server's order wins.
        return ( await GetVaultsAsync () ) .First ( v => v . Name . EqualsNoCase ( name ) ) ;
      }
      catch( Exception e )
      {
        throw new InvalidOperationException ( string . Format ( "Failed to get a vault by the name '{0}'." , name ) , e ) ;
      }
    }

    public ObjType [] GetObjectTypes ()
    {
      return GetObjectTypesAsync () . AsSync () ;
    }

    public async Task<ObjType[]> GetObjectTypesAsync ()
    {
      try
      {
        return await GetAsync<ObjType[]> ( "/structure/objecttypes" ) ;
      }
      catch ( Exception e )
      {
        throw new InvalidOperationException ( "Failed to get object types." , e ) ;
      }
    }

    public ObjType GetObjectType ( int objTypeId )
    {
      return GetObjectTypeAsync ( objTypeId ) . AsSync () ;
    }

    public async Task<ObjType> GetObjectTypeAsync ( int objTypeId )
    {
      try
      {
        return await GetAsync<ObjType> ( string . Format ( "/structure/objecttypes/{0}" , objTypeId ) ) ;
      }
      catch( Exception e )
      {
        throw new InvalidOperationException ( string . Format ( "Failed to get object type with ID '{0}'." , objTypeId ) , e ) ;
      }
    }

    public ObjType GetObjectTypeByName ( string name )
    {
      return GetObjectTypeByNameAsync ( name ) . AsSync () ;
    }

    public async Task<ObjType> GetObjectTypeByNameAsync ( string name )
    {
      try
      {
        // Fetches the full list of object types and picks the first whose name matches through
        // EqualsNoCase, so each call costs one full listing request.
        return ( await GetObjectTypesAsync () ) . First ( t => t . Name . EqualsNoCase ( name ) ) ;
      }
      catch ( Exception e )
      {
        throw new InvalidOperationException ( string . Format ( "Failed to get an object type by the name '{0}'." , name ) , e ) ;
      }
    }

    public ObjectClass [] GetClasses ()
    {
      return GetClassesAsync () . AsSync () ;
    }

    public async Task<ObjectClass []> GetClassesAsync ()
    {
      try
      {
        return await GetAsync<ObjectClass []> ( "/structure/classes" ) ;
      }
      catch ( Exception e )
      {
        throw new InvalidOperationException ( "Failed to get classes." , e ) ;
      }
    }

    public ObjectClass [] GetClasses ( int objTypeId )
    {
      return GetClassesAsync ( objTypeId ) . AsSync () ;
    }

    public async Task<ObjectClass []> GetClassesAsync ( int objTypeId )
    {
      try
      {
        return await GetAsync<ObjectClass []> ( string . Format ( "/structure/classes?objtype={0}" , objTypeId ) ) ;
      }
      catch ( Exception e )
      {
        throw new InvalidOperationException ( string . Format ( "Failed to get classes filtered by the object type ID '{0}'." , objTypeId ) , e ) ;
      }
    }

    public ExtendedObjectClass GetClassInfo ( int classId )
    {
      return GetClassInfoAsync ( classId ) . AsSync () ;
    }

    public async Task<ExtendedObjectClass> GetClassInfoAsync ( int classId )
    {
      try
      {
        return await GetAsync<ExtendedObjectClass> ( string . Format ( "/structure/classes/{0}" , classId ) ) ;
      }
      catch ( Exception e )
      {
        throw new InvalidOperationException ( string . Format ( "Failed to get class info by the ID '{0}'." , classId ) , e ) ;
      }
    }

    public PropertyDef GetPropertyDef ( int propId )
    {
      return GetPropertyDefAsync ( propId ) . AsSync () ;
    }

    public async Task<PropertyDef> GetPropertyDefAsync ( int propId )
    {
      try
      {
        return await GetAsync<PropertyDef> ( string . Format ( "/structure/properties/{0}" , propId ) ) ;
      }
      catch ( Exception e )
      {
        throw new InvalidOperationException ( string . Format ( "Failed to get a property by the ID '{0}'." , propId ) , e ) ;
      }
    }

    public PropertyDef [] GetPropertyDefs ( ExtendedObjectClass classInfo )
    {
      return GetPropertyDefsAsync ( classInfo ) . AsSync () ;
    }

    public async Task<PropertyDef []> GetPropertyDefsAsync ( ExtendedObjectClass classInfo )
    {
      try
      {
        // Sends one request per associated property and runs them concurrently; WhenAll keeps the
        // results in the order of AssociatedPropertyDefs, yields an empty array when there are
        // none, and fails if any single request fails.
        return await Task . WhenAll (
          classInfo . AssociatedPropertyDefs . Select ( def => GetPropertyDefAsync ( def . PropertyDef ) ) . ToArray () ) ;
      }
      catch ( Exception e )
      {
        throw new InvalidOperationException ( "Failed to get properties." , e ) ;
      }
    }

    public Results<ValueListItem> GetValueListItems ( int listId )
    {
      return GetValueListItemsAsync ( listId ) . AsSync () ;
    }

    public async Task<Results<ValueListItem>> GetValueListItemsAsync ( int listId )
    {
      try
      {
        return await GetAsync<Results<ValueListItem>> ( string . Format ( "/valuelists/{0}/items" , listId ) ) ;
      }
      catch ( Exception e )
      {
        throw new InvalidOperationException ( string . Format ( "Failed to get value list items by the ID '{0}'." , listId ) , e ) ;
      }
    }

    public string GetUrl ( ObjectVersion objVersion )
    {
      // Combines Endpoint with the type, ID and version number of the given version, so the result
      // points to that exact version rather than the latest one.
      return Endpoint + string . Format ( "objects/${0}/{1}/{2}" , objVersion . ObjVer . Type , objVersion . ObjVer . ID , objVersion . ObjVer . Version ) ;
    }
  }

  internal abstract class MfwsClientBase
  {
    public MfwsClientBase ( string endpoint )
    {
      // The trailing slash lets PerformRequestAsync join Endpoint and a path by plain
      // concatenation; an endpoint ending in "REST" becomes "REST/". A null endpoint throws here.
      if ( ! endpoint . EndsWith ( "/" ) )
        endpoint += "/" ;

      Endpoint = endpoint ;
      // No token until login, so requests go without the authentication header.
      Authentication = null ;
    }

    public string Authentication { get ; set ; }
    protected string Endpoint { get ; set ; }

    public async Task<TReturn> GetAsync<TReturn> ( string path )
    {
      return ( TReturn ) await PerformRequestAsync ( "GET" , path , null , typeof ( TReturn ) ) ;
    }

    public async Task<TReturn> PostAsync<TReturn> ( string path , object content )
    {
      return ( TReturn ) await PerformRequestAsync ( "POST" , path , content , typeof ( TReturn ) ) ;
    }

    public async Task<TReturn> PutAsync<TReturn> ( string path , object content )
    {
      return ( TReturn ) await PerformRequestAsync ( "PUT" , path , content , typeof ( TReturn ) ) ;
    }

    public async Task DeleteAsync ( string path )
    {
      await PerformRequestAsync ( "DELETE" , path , null , null ) ;
    }

    /// <summary>
    /// Sends one request to the web service and maps the reply to the requested type. A null return
    /// type means the body is ignored, the response is released and null is returned; a Stream
    /// return type hands back the open response stream, which the caller must dispose.
    /// </summary>
    private async Task<object> PerformRequestAsync ( string method , string path , object content , Type returnType )
    {
      // Paths are written with a leading slash, which is dropped to avoid a double slash after
      // Endpoint. The path must be non-empty, since its first character is read.
      if ( path [ 0 ] == '/' )
        path = path . Substring ( 1 ) ;

      string requestUri = Endpoint + path ;

      // M-Files specific
      if ( method == "PUT" || method == "DELETE" )
      {
        // Keeps any existing query: "objects.aspx?o=0" gains "&_method=PUT", while
        // "objects/0/5/latest" gains "?_method=PUT".
        if ( requestUri . Contains ( "?" ) )
          requestUri += "&" ;
        else
          requestUri += "?" ;
        requestUri += "_method=" + method ;
      }

      var request = WebRequest . Create ( requestUri ) ;
      // Every verb other than GET goes over the wire as POST, with the real verb carried only by
      // the _method parameter added above.
      request . Method = method . ToUpper () == "GET" ? "GET" : "POST" ;

      if ( ! string . IsNullOrEmpty ( Authentication ) )
        request . Headers [ "X-Authentication" ] = Authentication ;

      // A request without a body needs an explicit zero length before a POST can be sent.
      if ( content == null )
        request . ContentLength = 0 ;
      else if ( content is Stream )
      {
        // Stream content is copied as is, and the caller keeps ownership of that stream.
        using ( var requestStream = await request . GetRequestStreamAsync () )
        {
          await ( ( Stream ) content ) . CopyToAsync ( requestStream ) ;
          await requestStream . FlushAsync () ;
        }
      }
      else
      {
        using ( var requestStream = await request . GetRequestStreamAsync () )
        {
          // Any other object is serialised as JSON using its runtime type, so derived types keep
          // their own members.
          new DataContractJsonSerializer ( content . GetType () ) . WriteObject ( requestStream , content ) ;
          await requestStream . FlushAsync () ;
        }
      }

      WebResponse response ;
      try
      {
        response = await request . GetResponseAsync () ;
      }
      catch ( WebException e )
      {
        // HandleError throws when the server sent an error body; the rethrow only runs when there
        // is no response or no response stream to read.
        HandleError ( e ) ;
        throw ;
      }

      if ( returnType == null ) 
      {
        response . Dispose () ;
        return null ;
      }
      else if ( returnType == typeof ( Stream ) )
        return response . GetResponseStream () ;
      else
      {
        var returnSerializer = new DataContractJsonSerializer ( returnType ) ;
        using ( var responseStream = response . GetResponseStream () )
          return responseStream == null ? null : returnSerializer . ReadObject ( responseStream ) ;
      }
    }

    public void HandleError ( WebException e )
    {
      if ( e . Response == null )
        return ;

      var errorSerializer = new DataContractJsonSerializer ( typeof ( WebServiceError ) ) ;
      Stream stream = e . Response . GetResponseStream () ;
      if ( stream == null )
        return ;

      // The error body is buffered so it can be read a second time as text if it is not a valid
      // error object.
      var ms = stream . ToMemoryStream () ;

      try
      {
        // The MfwsException is not a SerializationException, so it escapes the catch below; only a
        // body that cannot be parsed as WebServiceError falls into that catch.
        throw new MfwsException ( ( ( WebServiceError ) errorSerializer . ReadObject ( ms ) ) . Exception ) ;
      }
      catch ( System . Runtime . Serialization . SerializationException ex )
      {
        ms . Seek ( 0 , SeekOrigin . Begin ) ;
        string response = Encoding . Default . GetString ( ms . ToArray () ) ;
        throw new InvalidOperationException (
          "Failed to deserialize M-Files server response. " +
          string . Format ( "Please ensure that '{0}' is valid an M-Files server address. " , e . Response . ResponseUri ) +
          string . Format ( "Original response text: {0}" , response ) ,
          ex ) ;
      }
    }
  }

  public class MfwsException : Exception
  {
    /// <summary>
    /// Mirrors the server's nested ExceptionInfo chain by building one MfwsException per level,
    /// each holding the next as its inner exception.
    /// </summary>
    public MfwsException ( ExceptionInfo error )
      : base (
        error . Message ,
        error . InnerException != null ? new MfwsException ( error . InnerException ) : null )
    {
    }
  }

}
