/*
 * Exposes one choice of a list field to COM. Its Name is read and written directly on the wrapped
 * model, which is the same object held in the list field model's Items.
 */
using Torlatix.Connectors.Dms.Models;
using System.Runtime.InteropServices;

namespace Torlatix.Connectors.Dms.ComFacade
{
	[ClassInterface(ClassInterfaceType.None)]
	[ComVisible(true)]
	public class ListFieldItem : ValueWrapper<Models.ListFieldItem>, IListFieldItem
	{
		public ListFieldItem()
			: base()
		{
		}

		public ListFieldItem(Models.ListFieldItem field)
			: base(field)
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
