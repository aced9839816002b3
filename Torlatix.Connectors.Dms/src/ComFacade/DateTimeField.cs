/*
 * COM view of a date-time field. The default value and common field data come from
 * TypedFieldWrapper, and Format reads and writes the wrapped model's format string directly.
 */
using Torlatix.Connectors.Dms.Models;
using System;
using System.Runtime.InteropServices;

namespace Torlatix.Connectors.Dms.ComFacade
{
	[ClassInterface(ClassInterfaceType.None)]
	[ComVisible(true)]
	public class DateTimeField : TypedFieldWrapper<Models.DateTimeField, DateTime>, IDateTimeField
	{
		public DateTimeField()
			: base()
		{
		}

		public DateTimeField(Models.DateTimeField field)
			: base(field)
		{
		}

		public string Format
		{
			get
			{
				return Raw.Format;
			}
			set
			{
				Raw.Format = value;
			}
		}
	}
}
