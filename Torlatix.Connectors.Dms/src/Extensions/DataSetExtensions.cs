using System;
using System.Linq;
using System.Collections.Generic;
using TORLATIX.FlexiCapture;

using Torlatix.Connectors.Dms.Infrastructure;
using Torlatix.Connectors.Dms.Models;

namespace Torlatix.Connectors.Dms.Extensions
{
  /// <summary>
  /// Extension methods for the TORLATIX FlexiCapture IDataSet interface.
  /// </summary>
  static class DataSetExtensions
  {
    /// <summary>
    /// Adds the specified contacts to the data set.
    /// </summary>
    /// <param name="dataSet"> Target data set. </param> 
    /// <param name="contacts"> Contacts to be added to the specified data set. </param>
    public static void AddContacts(this IDataSet dataSet, IEnumerable<Contact> contacts)
    {
      try 
      {
        contacts.ToList().ForEach(c => dataSet.AddContact(c));
      }
      catch (Exception e)
      {
        throw new DmsConnectorException(e.Message);
      }
    }

    /// <summary>
    /// Adds the specified contact to the data set.
    /// </summary>
    /// <param name="dataSet"> Target data set. </param> 
    /// <param name="contact"> Contact to be added to the specified data set. </param>
    private static void AddContact(this IDataSet dataSet, Contact contact)
    {
      IDataSetRecord record = dataSet.CreateRecord();
      contact.Fields.ToList().ForEach(
        (FieldValue f) => record.AddValue(f.Name, f.ValuesAsObject)
      );
      dataSet.AddRecord(record);
    }
  }
}
