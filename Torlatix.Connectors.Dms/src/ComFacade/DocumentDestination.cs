/*
 * Describes where an exported document goes: a folder path, a file name and a creation policy. All
 * three start non-null, as empty strings and a default policy, and COM callers see the policy only
 * through the read-only interface member.
 */
using System;
using System.Runtime.InteropServices;

namespace Torlatix.Connectors.Dms.ComFacade
{
	[Serializable]
	[ClassInterface(ClassInterfaceType.None)]
	[ComVisible(true)]
	public class DocumentDestination : IDocumentDestination
	{
		public DocumentDestination()
		{
			FolderPath = string.Empty;
			FileName = string.Empty;
			CreationPolicy = new DocumentCreationPolicy();
		}

		public string FolderPath { get; set; }
		public string FileName { get; set; }
		public DocumentCreationPolicy CreationPolicy { get; set; }

		IDocumentCreationPolicy IDocumentDestination.CreationPolicy
		{
			get
			{
				return CreationPolicy;
			}
		}
	}
}
