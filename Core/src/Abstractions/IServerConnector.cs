using System;
using System.Collections.Generic;
using Torlatix.Connectors.Dms.Models;
using Torlatix.Infrastructure.Logging;

namespace Torlatix.Connectors.Dms.Abstractions
{
	/// <summary>
	/// The server side of a DMS connector: what the connection reaches.
	/// </summary>
	public interface IServerConnector : IDisposable
	{
		ILog Log { get; set; }

		void Init(RepositoryConnectionSettings settings);

		IEnumerable<Repository> GetRepositories();
	}
}
