/*
 * COM view of an exported file. Its Id comes from EntityWrapper, while Path and Url are read and
 * written straight on the wrapped Models.File.
 */
using Torlatix.Connectors.Dms.Models;
using System.Runtime.InteropServices;

namespace Torlatix.Connectors.Dms.ComFacade
{
	[ClassInterface(ClassInterfaceType.None)]
	[ComVisible(true)]
	public class File : EntityWrapper<Models.File>, IFile
	{
		public File() : base()
		{

		}

		public File(Models.File file) : base(file)
		{

		}

		public string Path
		{
			get
			{
				return Raw.Path;
			}
			set
			{
				Raw.Path = value;
			}
		}

		public string Url
		{
			get
			{
				return Raw.Url;
			}
			set
			{
				Raw.Url = value;
			}
		}
	}
}
