/*
 * COM view of a 64-bit integer field; everything, including its long default value, is inherited
 * from TypedFieldWrapper.
 */
using Torlatix.Connectors.Dms.Models;
using System.Runtime.InteropServices;

namespace Torlatix.Connectors.Dms.ComFacade
{
	[ClassInterface(ClassInterfaceType.None)]
	[ComVisible(true)]
	public class Int64Field : TypedFieldWrapper<Models.Int64Field, long>, IInt64Field
	{
		public Int64Field()
			: base()
		{
		}

		public Int64Field(Models.Int64Field field)
			: base(field)
		{
		}
	}
}
