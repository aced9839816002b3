/*
 * Groups an object type, one of its classes, the class's extended details and its property
 * definitions; PropertyDefs starts empty rather than null.
 */
using System . Collections . Generic ;
using System . Linq ;
using System . Text ;

namespace MFiles . Mfws . Structs
{
  class ClassContext
  {
    public ObjType ObjType { get ; set ; }

    public ObjectClass ObjClass { get; set; }

    public ExtendedObjectClass ExtObjClass { get ; set ; }

    public PropertyDef[] PropertyDefs { get; set; } = new PropertyDef[0];
  }
}
