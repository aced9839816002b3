using System;

namespace Torlatix.Infrastructure.Helpers
{
	public static class SafeDisposer
	{
		/// <summary>
		/// Disposes the object; a null object and a failing Dispose are ignored.
		/// </summary>
		public static void Dispose(IDisposable disposable)
		{
			try
			{
				disposable?.Dispose();
			}
			catch
			{
			}
		}
	}
}
