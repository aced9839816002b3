using System;

namespace Torlatix.Connectors.Dms.Infrastructure
{
	/// <summary>
	/// A failure of a DMS connector that the facade reports to the host by its message.
	/// </summary>
	public class DmsConnectorException : Exception
	{
		public DmsConnectorException(string message) : base(message)
		{
		}

		public DmsConnectorException(string message, Exception innerException) : base(message, innerException)
		{
		}
	}
}
