using System;
using System.Collections.Generic;
using Torlatix.Connectors.Dms.Models;
using Torlatix.Infrastructure.Logging;

namespace Torlatix.Connectors.Dms.Abstractions
{
	/// <summary>
	/// Base of the server connectors. Init keeps the settings; by default the one repository that
	/// the settings name is the server's only repository.
	/// </summary>
	public abstract class ServerConnector : IServerConnector
	{
		public ILog Log { get; set; } = new NoneLog();

		protected RepositoryConnectionSettings ConnectionSettings { get; private set; }

		public virtual void Init(RepositoryConnectionSettings settings)
		{
			ConnectionSettings = settings;
		}

		public virtual IEnumerable<Repository> GetRepositories()
		{
			return new[] { new Repository { Id = ConnectionSettings.Repository, Name = ConnectionSettings.Repository } };
		}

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
