/*
 * Serializes an object to a JSON string with the data contract serializer, using the declared type
 * T rather than the runtime type, and decodes the bytes as UTF-8.
 */
using System.IO;
using System.Runtime.Serialization.Json;
using System.Text;

namespace Torlatix.Extensions
{
    internal static class ObjectExtensions
    {
        public static string ToJson<T>(this T obj) where T : class
        {
            DataContractJsonSerializer jsonSerializer = new DataContractJsonSerializer(typeof(T));

            using (MemoryStream stream = new MemoryStream())
            {
                jsonSerializer.WriteObject(stream, obj);
                return Encoding.UTF8.GetString(stream.ToArray());
            }
        }
    }
}
