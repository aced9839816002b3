using System;

namespace Torlatix.Connectors.Dms.Models
{
	/// <summary>
	/// A field of dates and times.
	/// </summary>
	public class DateTimeField : TypedField<DateTime>
	{
		public string Format { get; set; }
	}
}
