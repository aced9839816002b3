/*
 * Holds image export settings whose defaults are set in the constructor: TIFF output,
 * black-and-white, CCITT Group 4 compression, quality 75, no PDF/A and MRC switched on.
 */
using System;
using TORLATIX.FlexiCapture;

namespace Torlatix.Connectors.Dms.Models
{
  /// <summary>
  /// Distribution options
  /// </summary>
  [Serializable]
  public partial class ExportImageSavingOptions : IExportImageSavingOptions
  {
    public bool AddProperFileExt { get; set; }

    public string ColorType { get; set; }

    public ExportFieldsToRedact FieldsToRedact { get; set; }
    /// <summary>
    /// The interface member returns the same object as the concretely typed public property, so a
    /// change made through either one is seen by both.
    /// </summary>
    IExportFieldsToRedact IExportImageSavingOptions.FieldsToRedact { get { return this.FieldsToRedact; } }

    public string Format { get; set; }

    public TImageCompressionType ImageCompressionType { get; set; }

    public TPdfAVersion PdfAVersion { get; set; }

    public TPdfTextSearchAreaType PdfTextSearchArea { get; set; }

    public int Quality { get; set; }

    public string RecognitionLanguages { get; set; }

    public int Resolution { get; set; }

    public bool SaveAttachmentsToPdf { get; set; }

    public bool ShouldOverwrite { get; set; }

    public bool UseMRC { get; set; }
    
    public ExportImageSavingOptions()
    {
      // Set default values
      AddProperFileExt = false;
      ColorType = "BlackAndWhite";
      // Starts with an empty redaction list rather than null, so FieldsToRedact can be used
      // without a null check.
      FieldsToRedact = new ExportFieldsToRedact();
      Format = "tif";
      ImageCompressionType = TImageCompressionType.ICT_TIFF_CCITT_G4;
      PdfAVersion = TPdfAVersion.PAV_NONE;
      PdfTextSearchArea = TPdfTextSearchAreaType.PTSAT_NONE;
      Quality = 75;
      RecognitionLanguages = "";
      Resolution = 0;
      SaveAttachmentsToPdf = false;
      ShouldOverwrite = false;
      UseMRC = true;
    }
  }
}
