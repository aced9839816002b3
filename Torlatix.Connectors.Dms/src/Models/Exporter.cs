/*
 * Exports one document through a repository connector. A converter built with the same log and
 * settings turns the document into a creation job and a destination folder, and the connector
 * creates the file from them.
 */
using TORLATIX.FlexiCapture;
using Torlatix.Connectors.Dms.Abstractions;
using Torlatix.Connectors.Dms.ComFacade;
using Torlatix.Infrastructure.Logging;
using Torlatix.Infrastructure.Converter;


namespace Torlatix.Connectors.Dms.Models
{
  class Exporter
  {
    private IDocument _document;
    private ILog _log;
    private IConnectorSettings _connectorSettings;
    private IExportImageSavingOptions _exportImageSavingOptions;

    private VeldaniaConverter _converter;

    public Exporter(IDocument document, ILog log, IConnectorSettings connectorSettings)
    {
      _document           = document;
      _log                = log;
      _connectorSettings  = connectorSettings;

      _exportImageSavingOptions = _connectorSettings.ExportImageSavingOptions;
    
      _converter = new VeldaniaConverter()
      {
        Log = _log,
        ConnectorSettings = _connectorSettings
      };
    }

    public File Export(
      IRepositoryConnector      connector, 
      IExportImageSavingOptions options = null)
    {
      _log.WriteInformation("Start exporting to DMS...");

      // The options argument is passed through as given, including null.
      DocumentCreationJob job = _converter.ToDocumentCreationJob(_document, options);
      Folder              destination = _converter.ToFolder(_document);

      // Exceptions from conversion or creation propagate, so the success message is logged only
      // when Create returns.
      var file = connector.Create(destination, job);

      _log.WriteInformation("Export to DMS was successfully finished.");

      return file;
    }

  }
}
