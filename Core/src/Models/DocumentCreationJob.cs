/*
 * Carries one document to IRepositoryConnector.Create: its name, file contents, template and field
 * values, plus batch properties, DMS-specific settings and the name-clash policy. Collections
 * start null unless set.
 */
using System.Collections.Generic;

namespace Torlatix.Connectors.Dms.Models
{
	/// <summary>
	/// All that a connector needs to create one document.
	/// </summary>
	public class DocumentCreationJob
	{
		public string Name { get; set; }

		public ICollection<FileContent> Content { get; set; }

		public MetadataTemplate Template { get; set; }

		public ICollection<FieldValue> Fields { get; set; }

		public string DocumentDefinition { get; set; }

		public ICollection<Property> BatchProperties { get; set; }

		public IDictionary<string, object> CustomDmsSettings { get; set; }

		public DocumentCreationPolicy CreationPolicy { get; set; }
	}
}
