/*
 * Gathers the whole connector configuration into one COM-visible object: host client, document
 * destination, repository connection, field mapping, image options and DMS-specific options. The
 * public properties carry the concrete types. The explicit IConnectorSettings members hand out the
 * same instances through their interfaces, so COM callers can read every part but can replace only
 * the options array.
 */
using TORLATIX.FlexiCapture;
using Torlatix.Connectors.Dms.Models;
using System;
using System.Linq;
using System.Runtime.InteropServices;

namespace Torlatix.Connectors.Dms.ComFacade
{
	[Serializable]
	[ClassInterface(ClassInterfaceType.None)]
	[ComVisible(true)]
	public class ConnectorSettings : IConnectorSettings
	{
		/// <summary>
		/// Gives every part a fresh default so no property starts null; the options array starts
		/// empty and image saving starts on.
		/// </summary>
		public ConnectorSettings()
		{
			DmsConnectorHostClientSettings = new ConnectorHostClientSettings();
			DmsDocumentDestination = new DocumentDestination();
			DmsConnectionSettings = new RepositoryConnectionSettings();
			MappedFields = new MappedFields();
			ExportImageSavingOptions = new Models.ExportImageSavingOptions();
			DmsSpecificOptions = new Option[] { };
			SaveDocumentImages = true;
		}

		public ConnectorHostClientSettings DmsConnectorHostClientSettings { get; set; }
		public DocumentDestination DmsDocumentDestination { get; set; }
		public RepositoryConnectionSettings DmsConnectionSettings { get; set; }

		public MappedFields MappedFields { get; set; }

		public Models.ExportImageSavingOptions ExportImageSavingOptions { get; set; }
		public Option[] DmsSpecificOptions { get; set; }
		public bool SaveDocumentImages { get; set; }


		IConnectorHostClientSettings IConnectorSettings.DmsConnectorHostClientSettings
		{
			get
			{
				return DmsConnectorHostClientSettings;
			}
		}

		IDocumentDestination IConnectorSettings.DmsDocumentDestination
		{
			get
			{
				return DmsDocumentDestination;
			}
		}

		IConnectionSettings IConnectorSettings.DmsConnectionSettings
		{
			get
			{
				return DmsConnectionSettings;
			}
		}

		IMappedFields IConnectorSettings.MappedFields => MappedFields;

		IExportImageSavingOptions IConnectorSettings.ExportImageSavingOptions
		{
			get
			{
				return ExportImageSavingOptions;
			}
		}

		IOption[] IConnectorSettings.DmsSpecificOptions
		{
			get
			{
				return DmsSpecificOptions;
			}
			set
			{
				// Copies each incoming option into a new Option with the same Name and Value. A
				// null array makes Select throw ArgumentNullException.
				DmsSpecificOptions = value.Select(p => new Option(p)).ToArray();
			}
		}
	}
}
