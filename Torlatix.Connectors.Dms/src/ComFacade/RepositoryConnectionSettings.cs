/*
 * Exposes the server, repository, credentials and OAuth settings to COM over a wrapped
 * Models.RepositoryConnectionSettings, and turns any IConnectionSettings back into that model. The
 * Credentials and OAuthSettings getters build new wrappers around the nested model objects on
 * every read. Writing through such a wrapper changes Raw, while assigning a wrapper replaces the
 * nested model.
 */
using Torlatix.Connectors.Dms.Models;
using System;
using System.Runtime.InteropServices;

namespace Torlatix.Connectors.Dms.ComFacade
{
	[Serializable]
	[ClassInterface(ClassInterfaceType.None)]
	[ComVisible(true)]
	public class RepositoryConnectionSettings : ValueWrapper<Models.RepositoryConnectionSettings>, IConnectionSettings
	{
		public RepositoryConnectionSettings() : base()
		{

		}

		/// <summary>
		/// Copies each value into a fresh model by writing through the nested wrappers. If the new
		/// model leaves Credentials, OAuthSettings or the certificate null, that wrapper holds null
		/// and the write throws.
		/// </summary>
		public RepositoryConnectionSettings(IConnectionSettings settings) : this()
		{
			Server = settings.Server;
			Credentials.Username = settings.Credentials.Username;
			Credentials.Password = settings.Credentials.Password;
			Repository = settings.Repository;
			OAuthSettings.ClientId = settings.OAuthSettings.ClientId;
			OAuthSettings.ClientSecret = settings.OAuthSettings.ClientSecret;
			OAuthSettings.ClientCertificate.Path = settings.OAuthSettings.ClientCertificate.Path;
			OAuthSettings.ClientCertificate.Password = settings.OAuthSettings.ClientCertificate.Password;
		}

		public string Server { get { return Raw.Server; } set { Raw.Server = value; } }

		public Credentials Credentials { get { return new Credentials(Raw.Credentials); } set { Raw.Credentials = value.Raw; } }

		ICredentials IConnectionSettings.Credentials { get { return new Credentials(Raw.Credentials); } }

		public string Repository { get { return Raw.Repository; } set { Raw.Repository = value; } }

		public OAuthSettings OAuthSettings { get { return new OAuthSettings(Raw.OAuthSettings); } set { Raw.OAuthSettings = value.Raw; } }

		IOAuthSettings IConnectionSettings.OAuthSettings { get { return new OAuthSettings(Raw.OAuthSettings); } }

		/// <summary>
		/// A RepositoryConnectionSettings yields its own model unchanged; any other implementation
		/// is copied into a new one.
		/// </summary>
		internal static Models.RepositoryConnectionSettings ToModel(IConnectionSettings settings)
		{
			if (settings is RepositoryConnectionSettings)
			{
				return ((RepositoryConnectionSettings)settings).Raw;
			}
			return new RepositoryConnectionSettings(settings).Raw;
		}
	}
}
