/*
 * Declares the COM-visible connector contract. A connector takes settings through Init and exposes
 * a log. It browses repositories, metadata templates, fields and folders, exports documents to
 * files, and imports data sets.
 */
using System;
using System.Runtime.InteropServices;
using TORLATIX.FlexiCapture;
using Torlatix.Infrastructure.Logging;

namespace Torlatix.Connectors.Dms.ComFacade
{
	[InterfaceType(ComInterfaceType.InterfaceIsDual)]
	[ComVisible(true)]
	public interface IZenleNia : IDisposable
	{
		ILog Log { get; set; }

		void Init(IConnectorSettings settings);

		IRepository[] GetRepositories();

		IMetadataTemplate[] GetMetadataTemplates();

		IField[] GetFields(IMetadataTemplate metadataTemplate);

		IFolder GetRootFolder();

		/// <summary>
		/// Folders are listed one level per call, so a tree is walked downward from GetRootFolder.
		/// </summary>
		IFolder[] GetChildFolders(IFolder folder);

		IFile Export(IDocument document);

		IFile Export(IDocument document, IExportImageSavingOptions options);

		/// <summary>
		/// The DataSetType value tells whether the set holds business units or vendors.
		/// </summary>
		void ImportDataSet(IDataSet dataSet, DataSetType type);
	}
}
