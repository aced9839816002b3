/*
 * COM-visible text field with a default value and a length for its values.
 */
using System.Runtime.InteropServices;

namespace Torlatix.Connectors.Dms.ComFacade
{
	[InterfaceType(ComInterfaceType.InterfaceIsDual)]
	[ComVisible(true)]
	public interface IStringField : IField
	{
		string DefaultValue { get; set; }

		int Length { get; set; }
	}
}
