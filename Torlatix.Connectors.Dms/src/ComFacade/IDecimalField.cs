/*
 * COM-visible decimal field with a default value, plus a precision and a scale for its digits.
 */
using System.Runtime.InteropServices;

namespace Torlatix.Connectors.Dms.ComFacade
{
	[InterfaceType(ComInterfaceType.InterfaceIsDual)]
	[ComVisible(true)]
	public interface IDecimalField : IField
	{
		decimal DefaultValue { get; set; }

		int Precision { get; set; }

		int Scale { get; set; }
	}
}
