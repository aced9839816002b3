/*
 * Copies each name/value pair of a FlexiCapture property collection into a new list of Property
 * models, in enumeration order; an empty collection yields an empty list.
 */
using System.Collections.Generic;
using TORLATIX.FlexiCapture;

using Torlatix.Connectors.Dms.Models;

namespace Torlatix.Connectors.Dms.Extensions
{
  public static class IPropertiesExtensions
  {
    public static ICollection<Property> ToProperties(this IProperties source)
    {
      var ret = new List<Property>();
      foreach (IProperty item in source)
      {
        ret.Add(new Property() { Name = item.Name, Value = item.Value});
      }

      return ret;
    }
  }
}
