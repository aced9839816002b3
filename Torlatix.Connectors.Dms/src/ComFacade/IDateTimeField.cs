/*
 * COM-visible field with a date-time default value and a format string for its values.
 */
using System.Runtime.InteropServices;
using System;

namespace Torlatix.Connectors.Dms.ComFacade
{
	[InterfaceType(ComInterfaceType.InterfaceIsDual)]
	[ComVisible(true)]
	public interface IDateTimeField : IField
	{
		DateTime DefaultValue { get; set; }

		string Format { get; set; }
	}
}
