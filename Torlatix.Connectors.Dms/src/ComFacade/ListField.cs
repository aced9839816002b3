/*
 * COM view of a list field, whose items are wrapped on demand.
 */
using Torlatix.Connectors.Dms.Models;
using System.Linq;
using System.Runtime.InteropServices;

namespace Torlatix.Connectors.Dms.ComFacade
{
	[ClassInterface(ClassInterfaceType.None)]
	[ComVisible(true)]
	public class ListField : FieldWrapper<Models.ListField>, IListField
	{
		public ListField()
			: base()
		{
		}

		public ListField(Models.ListField field)
			: base(field)
		{
		}

		public IListFieldItem DefaultValue { get; set; }

		public IListFieldItem[] Items
		{
			get
			{
				// Builds a new ListFieldItem wrapper for each model item on every read, so each
				// call returns a fresh array whose items still share the model objects.
				return Raw.Items.Select(i => (IListFieldItem)new ListFieldItem(i)).ToArray();
			}
		}
	}
}
