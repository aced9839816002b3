/*
 * COM-visible field whose default value is an unsigned 16-bit number.
 */
using System.Runtime.InteropServices;

namespace Torlatix.Connectors.Dms.ComFacade
{
	[InterfaceType(ComInterfaceType.InterfaceIsDual)]
	[ComVisible(true)]
	public interface IUInt16Field : IField
	{
		ushort DefaultValue { get; set; }
	}
}
