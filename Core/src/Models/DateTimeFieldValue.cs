/*
 * Field value holding nullable DateTime values, so a date can be null.
 */
using System;

namespace Torlatix.Connectors.Dms.Models
{
	public class DateTimeFieldValue : FieldValue<DateTime?>
	{
	}
}
