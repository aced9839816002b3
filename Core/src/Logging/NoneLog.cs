namespace Torlatix.Infrastructure.Logging
{
	/// <summary>
	/// A log that writes nothing.
	/// </summary>
	public class NoneLog : Log
	{
		protected override void Write(MessageType type, string message)
		{
		}
	}
}
