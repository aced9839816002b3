/*
 * Exposes a certificate path and password to COM by reading and writing the wrapped
 * Models.CertificateAccessSettings through Raw, so every change lands in the model object the
 * wrapper was built on.
 */
using Torlatix.Connectors.Dms.Models;
using System;
using System.Runtime.InteropServices;

namespace Torlatix.Connectors.Dms.ComFacade
{
	[Serializable]
	[ClassInterface(ClassInterfaceType.None)]
	[ComVisible(true)]
	public class CertificateAccessSettings : ValueWrapper<Models.CertificateAccessSettings>, ICertificateAccessSettings
	{
		public CertificateAccessSettings() : base()
		{
		}

		public CertificateAccessSettings(Models.CertificateAccessSettings settings): base(settings)
		{

		}

		public string Path { get { return Raw.Path; } set { Raw.Path = value; } }

		public string Password { get { return Raw.Password; } set { Raw.Password = value; } }
	}
}
