using System;
using TORLATIX.FlexiCapture;

namespace Torlatix.Connectors.Dms.Models
{
  /// <summary>
  /// Defines list of fields to redact in a PDF export
  /// </summary>
  [Serializable]
  public class ExportFieldsToRedact : IExportFieldsToRedact
  {
    /// <summary>
    /// Joins field full names in PlainList, e.g. "A;B"; a name that itself holds ';' can't be told
    /// apart when split.
    /// </summary>
    public static readonly char Separator = ';';

    /// <summary>
    /// Initializes a new instance of the <see cref="ExportFieldsToRedact"/> class.
    /// </summary>
    public ExportFieldsToRedact()
    {
      PlainList = string.Empty;
    }

    public string PlainList { get; set; }

    /// <summary>
    /// Duplicates aren't checked, so adding the same field twice lists it twice.
    /// </summary>
    public void Add(IField field)
    {
      PlainList = string.IsNullOrEmpty(PlainList) ?
        field.FullName :
        string.Format("{0}{1}{2}", PlainList, Separator, field.FullName);
    }

    public void Clean()
    {
      PlainList = string.Empty;
    }
  }

}
