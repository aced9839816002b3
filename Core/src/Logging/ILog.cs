namespace Torlatix.Infrastructure.Logging
{
	public interface ILog
	{
		void WriteInformation(string message);

		/// <summary>
		/// With no args the format is written as it is.
		/// </summary>
		void WriteWarning(string format, params object[] args);
	}
}
