/*
 * Reads Windows registry keys and values with strict failure rules, where a missing subkey or
 * value throws instead of returning null. The public getters pass a converter to one private
 * reader. The overloads that take a default wrap that reader and return the default on any
 * exception, so callers choose between strict and forgiving reads.
 */
using System;
using Microsoft.Win32;

namespace Torlatix.Connectors.Dms.Extensions
{
  /// <summary>
  /// Extension methods for the Microsoft Win32 Registry API.
  /// </summary>
  static class RegistryKeyExtensions
  {
    /// <summary>
    /// Sub-Registry key.
    /// </summary>
    /// <param name="key"> A key to open subkey. </param>
    public static RegistryKey OpenSubKeyUnsafe(this RegistryKey key, string name)
    {
      if (key == null)
        throw new ArgumentNullException("key");

      if (name == null)
        throw new ArgumentNullException("name");

      // OpenSubKey opens the subkey read-only; the caller owns the returned key and must close it.
      var subKey = key.OpenSubKey(name);
      if (subKey == null)
        throw new InvalidOperationException(
            "Failed to open registry subkey '" + name + "' of the key '" + key.Name + "'."
          );

      return subKey;
    }

    public static string GetStringValue(this RegistryKey key, string name)
    {
      return getValue(
        key,
        name,
        (object data) => data.ToString()
      );
    }
    public static string GetStringValue(this RegistryKey key, string name, string defaultValue)
    {
      return getValue(
        key,
        name,
        defaultValue,
        (object data) => data.ToString()
      );
    }

    public static bool GetBoolValue(this RegistryKey key, string name)
    {
      return getValue(
        key,
        name,
        (object data) => Convert.ToBoolean(data)
      );
    }
    public static bool GetBoolValue(this RegistryKey key, string name, bool defaultValue)
    {
      return getValue(
        key,
        name,
        defaultValue,
        (object data) => Convert.ToBoolean(data)
      );
    }

    /// <summary>
    /// Catches every exception, including the null-argument checks, a missing value and a failed
    /// conversion, so a value "yes" read as bool returns defaultValue.
    /// </summary>
    private static T getValue<T>(this RegistryKey key, string name, T defaultValue, Func<object, T> converter)
    {
      try
      {
        return getValue(key, name, converter);
      }
      catch
      {
        return defaultValue;
      }
    }

    private static T getValue<T>(this RegistryKey key, string name, Func<object, T> converter)
    {
      if (key == null)
        throw new ArgumentNullException("key");

      if (name == null)
        throw new ArgumentNullException("name");

      object data = key.GetValue(name);

      // A missing value name is reported here, before conversion, so the converter never receives
      // null.
      if (data == null)
        throw new InvalidOperationException(
            "Failed to get the registry value data. Value name: '" + name + "'. Key name: '" + key.Name + "'."
          );

      try
      {
        // A DWORD of 1 converts to true through Convert.ToBoolean and a string "False" converts to
        // false; anything else fails and is rethrown below with the original exception as the
        // inner one.
        return converter(data);

      }
      catch (Exception innerException)
      {
        throw new InvalidCastException(
            string.Format(
              "Failed to convert the registry value data '{0}'" +
                " to '{1}'. Value name: '{2}'. Key name: '{3}'.",
              data, typeof(T), name, key.Name
            ),
            innerException
          );
      }
    }

  }
}
