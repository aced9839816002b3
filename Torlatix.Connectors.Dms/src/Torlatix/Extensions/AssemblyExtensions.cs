using System.Reflection;

namespace Torlatix.Extensions
{
  /// <summary>
  /// Extension methods for assemblies.
  /// </summary>
  static class AssemblyExtensions
  {
    /// <summary>
    /// The assembly's file version, e.g. "1.0.0.0"; empty when it has none.
    /// </summary>
    public static string GetFileVersion(this Assembly assembly)
    {
      var attribute = assembly.GetCustomAttribute<AssemblyFileVersionAttribute>();
      return attribute == null ? string.Empty : attribute.Version;
    }
  }
}
