namespace Torlatix.Connectors.Dms.Models
{
	/// <summary>
	/// Certificate file path and its password.
	/// </summary>
	public class CertificateAccessSettings : Value
	{
		public string Path { get; set; }

		public string Password { get; set; }
	}
}
