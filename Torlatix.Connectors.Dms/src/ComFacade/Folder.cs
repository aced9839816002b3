/*
 * Wraps a folder model for COM and converts an IFolder back to a model. ToModel returns the model
 * inside a Folder unchanged, and for any other IFolder it copies Id and Path into a new model.
 */
using Torlatix.Connectors.Dms.Models;
using System.Runtime.InteropServices;

namespace Torlatix.Connectors.Dms.ComFacade
{
	[ClassInterface(ClassInterfaceType.None)]
	[ComVisible(true)]
	public class Folder : EntityWrapper<Models.Folder>, IFolder
	{
		public Folder()
			: base()
		{

		}

		public Folder(Models.Folder folder)
			: base(folder)
		{

		}

		public Folder(IFolder folder) : base(folder)
		{
			Path = folder.Path;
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

		internal static Models.Folder ToModel(IFolder folder)
		{
			if (folder is Folder)
			{
				return ((Folder)folder).Raw;
			}
			return new Folder(folder).Raw;
		}
	}
}
