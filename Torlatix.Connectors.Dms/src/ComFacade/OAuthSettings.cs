/*
 * Exposes the OAuth client id, client secret and client certificate to COM over a wrapped
 * Models.OAuthSettings.
 */
using Torlatix.Connectors.Dms.Models;
using System;
using System.Runtime.InteropServices;

namespace Torlatix.Connectors.Dms.ComFacade
{
	[Serializable]
	[ClassInterface(ClassInterfaceType.None)]
	[ComVisible(true)]
	public class OAuthSettings : ValueWrapper<Models.OAuthSettings>, IOAuthSettings
	{
		public OAuthSettings() : base()
		{

		}

		public OAuthSettings(Models.OAuthSettings settings) : base(settings)
		{

		}

		public string ClientId { get { return Raw.ClientId; } set { Raw.ClientId = value; } }
		public string ClientSecret { get { return Raw.ClientSecret; } set { Raw.ClientSecret = value; } }
		/// <summary>
		/// Each read wraps the same nested certificate model in a new wrapper, so setting Path or
		/// Password through it changes this model.
		/// </summary>
		ICertificateAccessSettings IOAuthSettings.ClientCertificate { get { return new CertificateAccessSettings(Raw.ClientCertificate); } }

		/// <summary>
		/// The setter stores value.Raw, so a null value throws NullReferenceException and the model
		/// then shares the caller's certificate object.
		/// </summary>
		public CertificateAccessSettings ClientCertificate { get { return new CertificateAccessSettings(Raw.ClientCertificate); } set { Raw.ClientCertificate = value.Raw; } }
	}
}
