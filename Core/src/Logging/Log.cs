namespace Torlatix.Infrastructure.Logging
{
	/// <summary>
	/// Formats the messages; a derived log writes them where it reports.
	/// </summary>
	public abstract class Log : ILog
	{
		public void WriteInformation(string message)
		{
			Write(MessageType.Information, message);
		}

		public void WriteWarning(string format, params object[] args)
		{
			Write(MessageType.Warning, args == null || args.Length == 0 ? format : string.Format(format, args));
		}

		protected abstract void Write(MessageType type, string message);
	}
}
