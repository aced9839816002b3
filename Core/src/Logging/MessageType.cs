/*
 * Severity that Log passes to Write with each message.
 */
namespace Torlatix.Infrastructure.Logging
{
	public enum MessageType
	{
		Error,
		Warning,
		Information
	}
}
