/*
 * Stores one mapping between a Veldania field name and a DMS field name, copied from another
 * IFieldPair or from a dictionary entry. COM clients reach it only through the interfaces it
 * implements.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Torlatix.Connectors.Dms.ComFacade
{
	[Serializable]
	[ClassInterface(ClassInterfaceType.None)]
	[ComVisible(true)]
	public class FieldPair : IFieldPair
	{
		public string VeldaniaField { get; set; }

		public string DmsField { get; set; }
    
		/// <summary>
		/// Both names start as empty strings, not null.
		/// </summary>
		public FieldPair()
		{
			VeldaniaField = string.Empty;
			DmsField = string.Empty;
		}

		public FieldPair(IFieldPair pair)
		{
			VeldaniaField = pair.VeldaniaField;
			DmsField = pair.DmsField;
		}

		public FieldPair(KeyValuePair<string, string> pair)
		{
			VeldaniaField = pair.Key;
			DmsField = pair.Value;
		}
	}
}
