/*
 * COM view of a string field that adds Length, forwarded unchanged to the wrapped model, to the
 * inherited name, flags and default value.
 */
using Torlatix.Connectors.Dms.Models;
using System.Runtime.InteropServices;

namespace Torlatix.Connectors.Dms.ComFacade
{
	[ClassInterface(ClassInterfaceType.None)]
	[ComVisible(true)]
	public class StringField : TypedFieldWrapper<Models.StringField, string>, IStringField
	{
		public StringField()
			: base()
		{
		}

		public StringField(Models.StringField field)
			: base(field)
		{
		}

		public int Length
		{
			get
			{
				return Raw.Length;
			}
			set
			{
				Raw.Length = value;
			}
		}
	}
}
