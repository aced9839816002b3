/*
 * Adapts the server and repository connectors for one DMS type to the IZenleNia interface and
 * turns their models into COM wrappers. Init must run first: it stores the settings, creates both
 * connectors through ConnectorFactory, gives them the current log and initializes each one with
 * the same connection model. The listing and export methods then go through Run, which turns any
 * failure into a plain Exception whose message is the full text of the caught one. Dispose
 * releases both connectors.
 */
using TORLATIX.FlexiCapture;
using Torlatix.Connectors.Dms.Extensions;
using Torlatix.Connectors.Dms.Infrastructure;
using Torlatix.Connectors.Dms.Models;
using Torlatix.Infrastructure.Helpers;
using Torlatix.Infrastructure.Logging;
using System;
using System.Linq;
using System.Runtime.InteropServices;

namespace Torlatix.Connectors.Dms.ComFacade
{
	[ComVisible(false)]
	internal class ZenleNiaAdapter : IZenleNia, IDisposable
	{
		private DmsConnectorType _connectorType;
		private Torlatix.Connectors.Dms.Abstractions.IServerConnector _server;
		private Torlatix.Connectors.Dms.Abstractions.IRepositoryConnector _repository;
		private IConnectorSettings _settings;
		private ILog _log;

		public ZenleNiaAdapter(DmsConnectorType connectorType)
		{
			_connectorType = connectorType;
			_log = new NoneLog();
		}

		public ILog Log
		{
			get
			{
				return _log;
			}
			set
			{
				// A null log becomes a NoneLog, and the new log is pushed to any connectors
				// already created so that their output follows the change.
				_log = value ?? new NoneLog();
				if (_server != null)
				{
					_server.Log = _log;
				}
				if (_repository != null)
				{
					_repository.Log = _log;
				}
			}
		}

		public void Init(IConnectorSettings settings)
		{
			try
			{
				_settings = settings;
				_server = ConnectorFactory.CreateServerConnector(_connectorType);
				_repository = ConnectorFactory.CreateRepositoryConnector(_connectorType);
				var connectionSettings = RepositoryConnectionSettings.ToModel(settings.DmsConnectionSettings);
				// The logs are assigned before Init so that messages the connectors write while
				// initializing reach this adapter's log.
				_server.Log = Log;
				_repository.Log = Log;
				_server.Init(connectionSettings);
				_repository.Init(connectionSettings);
			}
			catch (Exception ex)
			{
				// Only the text survives: COM callers get a plain Exception that carries the type,
				// message and stack trace of the failure.
				throw new Exception(ex.ToString());
			}
		}

		public IRepository[] GetRepositories()
		{
			return Run(() => _server.GetRepositories().Select(r => (IRepository) new Repository(r)).ToArray());
		}

		public IMetadataTemplate[] GetMetadataTemplates()
		{
			return Run(() => _repository.GetMetadataTemplates().Select(t => (IMetadataTemplate) new MetadataTemplate(t)).ToArray());
		}

		/// <summary>
		/// A field whose model type matches none of the cases is logged and left as a null element
		/// in the returned array, so callers must skip nulls.
		/// </summary>
		public IField[] GetFields(IMetadataTemplate metadataTemplate)
		{
			return Run(() => _repository.GetFields(MetadataTemplate.ToModel(metadataTemplate)).Select(f =>
			{
				IField field = null;
				if (f is Models.BooleanField)
				{
					field = new BooleanField((Models.BooleanField) f);
				}
				else if (f is Models.DateTimeField)
				{
					field = new DateTimeField((Models.DateTimeField) f);
				}
				else if (f is Models.DecimalField)
				{
					field = new DecimalField((Models.DecimalField) f);
				}
				else if (f is Models.Int64Field)
				{
					field = new Int64Field((Models.Int64Field) f);
				}
				else if (f is Models.ListField)
				{
					field = new ListField((Models.ListField) f);
				}
				else if (f is Models.StringField)
				{
					field = new StringField((Models.StringField) f);
				}
				else if (f is Models.UInt16Field)
				{
					field = new UInt16Field((Models.UInt16Field) f);
				}
				else
				{
					// Unknown types are only logged. The first matching check decides which
					// wrapper a field gets.
					Log.WriteWarning("Unsupported DMS field type: '{0}'.", f.GetType().FullName);
				}
				return field;
			}).ToArray());
		}

		public IFolder GetRootFolder()
		{
			return Run(() => new Folder(_repository.GetRootFolder()));
		}

		public IFolder[] GetChildFolders(IFolder folder)
		{
			return Run(() => _repository.GetChildFolders(Folder.ToModel(folder)).Select(f => (IFolder) new Folder(f)).ToArray());
		}
		public IFile Export(IDocument document)
		{
			// The Exporter is built outside Run, so an exception from its constructor reaches the
			// caller unwrapped.
			var exporter = new Exporter(document, Log, _settings);
			return Run(() => new File(exporter.Export(_repository, null)));
		}

		public IFile Export(IDocument document, IExportImageSavingOptions options)
		{
			var exporter = new Exporter(document, Log, _settings);
			return Run(() => new File(exporter.Export(_repository, options)));
		}

		public void ImportDataSet(IDataSet dataSet, DataSetType type)
		{
			try
			{
				// Casts DataSetType to ContactType by numeric value, so the two enums must keep
				// matching members. Only DmsConnectorException is reduced to its message; any
				// other exception passes through unchanged.
				dataSet.AddContacts(_repository.GetContacts((ContactType)type));
			}
			catch (DmsConnectorException e)
			{
				throw new Exception(e.Message);
			}
		}

		public void Dispose()
		{
			SafeDisposer.Dispose(_server);
			SafeDisposer.Dispose(_repository);
		}

		/// <summary>
		/// Runs func and rewraps any exception as Exception(e.ToString()). Before Init the
		/// connector fields are null, so calls made then fail with a NullReferenceException wrapped
		/// this way.
		/// </summary>
		private TResult Run<TResult>(Func<TResult> func)
		{
			try
			{
				return func();
			}
			catch (Exception e)
			{
				throw new Exception(e.ToString());
			}
		}
	}
}
