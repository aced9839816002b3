namespace Torlatix.Connectors.Dms.Models
{
	/// <summary>
	/// User name and password for the DMS server.
	/// </summary>
	public class Credentials : Value
	{
		public string Username { get; set; }

		public string Password { get; set; }
	}
}
