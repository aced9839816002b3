/*
 * Gives repository connectors their shared plumbing: a log that writes nothing until replaced,
 * settings kept by Init for subclasses, and the standard dispose pattern. Everything that talks to
 * the DMS stays abstract.
 */
using System;
using System.Collections.Generic;
using Torlatix.Connectors.Dms.Models;
using Torlatix.Infrastructure.Logging;

namespace Torlatix.Connectors.Dms.Abstractions
{
	/// <summary>
	/// Base of the repository connectors. Init keeps the settings for the connector's own calls.
	/// </summary>
	public abstract class RepositoryConnector : IRepositoryConnector
	{
		public ILog Log { get; set; } = new NoneLog();

		/// <summary>
		/// Null until the base Init runs, and only it can set this, so an override of Init must
		/// call the base or the connector has no settings.
		/// </summary>
		protected RepositoryConnectionSettings ConnectionSettings { get; private set; }

		public virtual void Init(RepositoryConnectionSettings settings)
		{
			ConnectionSettings = settings;
		}

		public abstract IEnumerable<MetadataTemplate> GetMetadataTemplates();

		public abstract IEnumerable<Field> GetFields(MetadataTemplate template);

		public abstract Folder GetRootFolder();

		public abstract IEnumerable<Folder> GetChildFolders(Folder folder);

		public abstract File Create(Folder folder, DocumentCreationJob job);

		public abstract IEnumerable<Contact> GetContacts(ContactType type);

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing)
		{
		}
	}
}
