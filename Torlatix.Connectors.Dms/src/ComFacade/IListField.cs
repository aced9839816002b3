/*
 * COM-visible field that chooses from a fixed list of items, one of which can be the default.
 */
using System.Runtime.InteropServices;

namespace Torlatix.Connectors.Dms.ComFacade
{
	[InterfaceType(ComInterfaceType.InterfaceIsDual)]
	[ComVisible(true)]
	public interface IListField : IField
	{
		IListFieldItem DefaultValue { get; set; }

		IListFieldItem[] Items { get; }
	}
}
