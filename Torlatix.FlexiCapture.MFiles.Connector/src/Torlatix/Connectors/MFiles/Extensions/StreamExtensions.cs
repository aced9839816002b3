/*
 * Copies any readable stream into a new memory stream in 1024-byte chunks and rewinds the copy,
 * while a stream that already is a memory stream comes back as is.
 */
using System;
using System.IO;

namespace Torlatix.Connectors.MFiles.Extensions
{
    internal static class StreamExtensions
    {
        private const int BuffSize = 1024;

        public static MemoryStream ToMemoryStream(this Stream stream)
        {
            if (stream == null)
            {
                throw new ArgumentNullException(nameof(stream));
            }

            var ms = stream as MemoryStream;

            if (ms != null)
            {
                // The same instance is returned, with its position left where the caller had it.
                return ms;
            }

            var resultStream = new MemoryStream();

            var buff = new byte[BuffSize];

            int readed;

            do
            {
                readed = stream.Read(buff, 0, buff.Length);
                resultStream.Write(buff, 0, readed);
            }
            while (readed > 0);

            // Rewind so that readers start at the first copied byte.
            resultStream.Seek(0, SeekOrigin.Begin);

            return resultStream;
        }
    }
}
