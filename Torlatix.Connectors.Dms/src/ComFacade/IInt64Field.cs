/*
 * COM-visible field whose default value is a 64-bit integer.
 */
using System.Runtime.InteropServices;

namespace Torlatix.Connectors.Dms.ComFacade
{
	[InterfaceType(ComInterfaceType.InterfaceIsDual)]
	[ComVisible(true)]
	public interface IInt64Field : IField
	{
		long DefaultValue { get; set; }
	}
}
