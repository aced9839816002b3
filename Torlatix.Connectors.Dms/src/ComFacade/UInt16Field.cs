/*
 * COM view of an unsigned 16-bit field; its ushort default value and its other data all come from
 * TypedFieldWrapper.
 */
using Torlatix.Connectors.Dms.Models;
using System.Runtime.InteropServices;

namespace Torlatix.Connectors.Dms.ComFacade
{
	[ClassInterface(ClassInterfaceType.None)]
	[ComVisible(true)]
	public class UInt16Field : TypedFieldWrapper<Models.UInt16Field, ushort>, IUInt16Field
	{
		public UInt16Field() : base()
		{
			
		}

		public UInt16Field(Models.UInt16Field field): base(field)
		{
			
		}
	}
}
