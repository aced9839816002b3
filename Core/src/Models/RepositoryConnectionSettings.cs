namespace Torlatix.Connectors.Dms.Models
{
	/// <summary>
	/// Where and as whom a connector connects. A new object already holds its sub-settings.
	/// </summary>
	public class RepositoryConnectionSettings : Value
	{
		public string Server { get; set; }

		public Credentials Credentials { get; set; } = new Credentials();

		public string Repository { get; set; }

		public OAuthSettings OAuthSettings { get; set; } = new OAuthSettings();
	}
}
