/*
 * Exposes a username and password to COM by forwarding both properties to the wrapped
 * Models.Credentials, so the wrapper and its model object always agree.
 */
using Torlatix.Connectors.Dms.Models;
using System;
using System.Runtime.InteropServices;

namespace Torlatix.Connectors.Dms.ComFacade
{
	[Serializable]
	[ClassInterface(ClassInterfaceType.None)]
	[ComVisible(true)]
	public class Credentials : ValueWrapper<Models.Credentials>, ICredentials
	{
		public Credentials(): base()
		{

		}

		public Credentials(Models.Credentials credentials) : base(credentials)
		{
			
		}

		public string Username { get { return Raw.Username; } set { Raw.Username = value; } }

		public string Password { get { return Raw.Password; } set { Raw.Password = value; } }
	}
}
