using System.Collections.Generic;

namespace Torlatix.Infrastructure.Helpers
{
	public static class MimeTypeHelper
	{
		private static readonly Dictionary<string, string> _extensions = new Dictionary<string, string>
		{
			{ "image/tiff", ".tif" },
			{ "image/jpeg", ".jpeg" },
			{ "image/jp2", ".jp2" },
			{ "image/bmp", ".bmp" },
			{ "image/png", ".png" },
			{ "application/pdf", ".pdf" },
			{ "image/x-pcx", ".pcx" }
		};

		/// <summary>
		/// The file extension, with its dot, for a MIME type; empty for an unknown type.
		/// </summary>
		public static string GetFileExtension(string mimeType)
		{
			string extension;
			return _extensions.TryGetValue(mimeType, out extension) ? extension : string.Empty;
		}
	}
}
