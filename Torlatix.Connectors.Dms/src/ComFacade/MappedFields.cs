using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace Torlatix.Connectors.Dms.ComFacade
{
	[Serializable]
	[ClassInterface(ClassInterfaceType.None)]
	[ComVisible(true)]
	public class MappedFields : IMappedFields
	{
		public FieldPair[] FieldPairs { get; set; }

		public MetadataTemplate DmsMetadataTemplate { get; set; }
    
		/// <summary>
		/// Starts with an empty template and a zero-length array, so readers never see null.
		/// </summary>
		public MappedFields()
		{
			DmsMetadataTemplate = new MetadataTemplate();
			FieldPairs = new FieldPair[0];
		}

		/// <summary>
		/// Each dictionary entry becomes one pair, key to VeldaniaField and value to DmsField; the
		/// template stays the empty one set by this().
		/// </summary>
		public MappedFields(IDictionary<string, string> pairs) : this()
		{
			FieldPairs = pairs
				.Select(p => new FieldPair(p))
				.ToArray();
		}

		IFieldPair[] IMappedFields.FieldPairs
		{
			get { return FieldPairs; }
			// Copies every incoming pair into a concrete FieldPair, so the stored array never
			// holds caller-supplied COM objects.
			set { FieldPairs = value .Select(p => new FieldPair(p)) .ToArray(); }
		}

		IMetadataTemplate IMappedFields.DmsMetadataTemplate => DmsMetadataTemplate;
	}
}
