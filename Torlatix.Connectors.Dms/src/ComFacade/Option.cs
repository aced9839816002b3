/*
 * A COM-visible name/value pair that can be built empty, copied from another IOption, or taken
 * from a KeyValuePair. Copying shares the Value object reference rather than cloning it.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Torlatix.Connectors.Dms.ComFacade
{
	[ClassInterface(ClassInterfaceType.None)]
	[ComVisible(true)]
	[Serializable]
	public class Option : IOption
	{
		public Option()
		{
			Name = string.Empty;
			// Value starts as a new plain object, not null.
			Value = new object();
		}

		public Option(IOption pair)
		{
			Name = pair.Name;
			Value = pair.Value;
		}

		public Option(KeyValuePair<string, object> pair)
		{
			Name = pair.Key;
			Value = pair.Value;
		}

		public string Name { get; set; }

		public object Value { get; set; }
	}
}
