/*
 * COM view of a repository returned by the server connector, forwarding Id and Name to the wrapped
 * Models.Repository.
 */
using Torlatix.Connectors.Dms.Models;
using System.Runtime.InteropServices;

namespace Torlatix.Connectors.Dms.ComFacade
{
	[ClassInterface(ClassInterfaceType.None)]
	[ComVisible(true)]
	public class Repository: EntityWrapper<Models.Repository>, IRepository
	{
		public Repository(): base()
		{

		}

		public Repository(Models.Repository repository): base(repository)
		{

		}

		public string Name
		{
			get
			{
				return Raw.Name;
			}
			set
			{
				Raw.Name = value;
			}
		}
	}
}
