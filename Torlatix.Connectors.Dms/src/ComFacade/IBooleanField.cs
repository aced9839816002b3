/*
 * COM-visible dual interface for a field whose default value is a boolean.
 */
using System.Runtime.InteropServices;

namespace Torlatix.Connectors.Dms.ComFacade
{
	[InterfaceType(ComInterfaceType.InterfaceIsDual)]
	[ComVisible(true)]
	public interface IBooleanField : IField
	{
		bool DefaultValue { get; set; }
	}
}
