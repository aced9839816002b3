namespace Torlatix.Connectors.Dms.Models
{
	/// <summary>
	/// OAuth client settings. A new object already holds its certificate settings.
	/// </summary>
	public class OAuthSettings : Value
	{
		public string ClientId { get; set; }

		public string ClientSecret { get; set; }

		public CertificateAccessSettings ClientCertificate { get; set; } = new CertificateAccessSettings();
	}
}
