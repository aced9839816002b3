/*
 * Declares the repository side of a connector: after Init with settings, it lists metadata
 * templates and their fields, walks folders down from the root, creates a document from a job, and
 * reads contacts of a given type.
 */
using System;
using System.Collections.Generic;
using Torlatix.Connectors.Dms.Models;
using Torlatix.Infrastructure.Logging;

namespace Torlatix.Connectors.Dms.Abstractions
{
	/// <summary>
	/// The repository side of a DMS connector: browsing, export and contacts.
	/// </summary>
	public interface IRepositoryConnector : IDisposable
	{
		ILog Log { get; set; }

		void Init(RepositoryConnectionSettings settings);

		IEnumerable<MetadataTemplate> GetMetadataTemplates();

		IEnumerable<Field> GetFields(MetadataTemplate template);

		Folder GetRootFolder();

		IEnumerable<Folder> GetChildFolders(Folder folder);

		File Create(Folder folder, DocumentCreationJob job);

		IEnumerable<Contact> GetContacts(ContactType type);
	}
}
