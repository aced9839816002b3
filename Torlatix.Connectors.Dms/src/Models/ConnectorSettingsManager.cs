/*
 * Finds and loads connector settings stored as XML, using registry values under HKEY_LOCAL_MACHINE
 * to decide which connector is the default and where its settings folder is. Registry key paths
 * are format strings from application settings, filled with the host process's major.minor product
 * version. Loading by document definition looks for a project-and-definition file in the
 * connector's folder and falls back to a default file there. Loading by path tries the path as
 * given, then the default connector's folder. Saving uses XmlSerializer, the same serializer that
 * reads the settings back.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Xml.Serialization;
using Microsoft.Win32;
using FCT = TORLATIX.FlexiCapture.FCTools;

using Torlatix.Connectors.Dms.Extensions;
using Torlatix.Connectors.Dms.Infrastructure;
using Torlatix.Connectors.Dms.Properties;
using Torlatix.Connectors.Dms.ComFacade;
using Torlatix.Infrastructure.Logging;

namespace Torlatix.Connectors.Dms.Models
{
  
  class ConnectorSettingsManager
  {
    /// <summary>
    /// Starts as a no-op log, so logging calls work before a caller assigns one.
    /// </summary>
    private ILog _log = new NoneLog();

    public ILog Log
    {
      // A null assignment is tolerated here: the getter then returns a fresh no-op log.
      get { return _log ?? new NoneLog(); }
      set { _log = value; }
    }

    public DmsConnectorType GetDefaultConnectorType()
    {
      RegistryKey        connectorsKey = null;
      try
      {
        connectorsKey = Registry.LocalMachine.OpenSubKeyUnsafe(
          string.Format(Settings.Default.RegistryKeyConnectors, getFlexiCaptureVersion())
        );

        // Value names are checked in the order the registry returns them. The first name that
        // matches a known connector (case-insensitive) and whose data converts to true wins.
        // Missing or unconvertible data counts as false through the defaulted GetBoolValue, so a
        // Xero value of "yes" is skipped.
        foreach (var name in connectorsKey.GetValueNames())
        {
          if (Settings.Default.RegistryValueNameAppian.Equals(name, StringComparison.InvariantCultureIgnoreCase) &&
            connectorsKey.GetBoolValue(name, false))
            return DmsConnectorType.Appian;

          if (Settings.Default.RegistryValueNameLaserfiche.Equals(name, StringComparison.InvariantCultureIgnoreCase) &&
            connectorsKey.GetBoolValue(name, false))
            return DmsConnectorType.Laserfiche;

          if (Settings.Default.RegistryValueNameXero.Equals(name, StringComparison.InvariantCultureIgnoreCase) &&
            connectorsKey.GetBoolValue(name, false))
            return DmsConnectorType.Xero;

          if (Settings.Default.RegistryValueNameMFiles.Equals(name, StringComparison.InvariantCultureIgnoreCase) &&
            connectorsKey.GetBoolValue(name, false))
            return DmsConnectorType.MFiles;

          if (Settings.Default.RegistryValueNamePega.Equals(name, StringComparison.InvariantCultureIgnoreCase) &&
            connectorsKey.GetBoolValue(name, false))
            return DmsConnectorType.Pega;

          if (Settings.Default.RegistryValueNameBluePrism.Equals(name, StringComparison.InvariantCultureIgnoreCase) &&
            connectorsKey.GetBoolValue(name, false))
            return DmsConnectorType.BluePrism;

          if (Settings.Default.RegistryValueNameUiPath.Equals(name, StringComparison.InvariantCultureIgnoreCase) &&
            connectorsKey.GetBoolValue(name, false))
            return DmsConnectorType.UiPath;
        }

        // Reached when no connector flag is set, including when the key has no values at all.
        throw new InvalidOperationException(
            "Failed to get default connector type. The registry key '" + connectorsKey.Name + "'" +
            " doesn't contain valid values."
          );
      }
      finally
      {
        // The key is closed on every exit, including the early returns inside the loop and the
        // throw.
        if (connectorsKey != null)
          connectorsKey.Close();
      }
    }

    public ConnectorSettings LoadFrom(TORLATIX.FlexiCapture.IDocumentDefinitionInfo info)
    {
      DmsConnectorType type = GetDefaultConnectorType();
      return LoadFrom(info, type);
    }

    /// <summary>
    /// For example, project Invoices and definition Bill give Invoices_Bill.xml in the connector's
    /// settings folder. If neither that file nor the default file exists, the read in loadFrom
    /// throws FileNotFoundException.
    /// </summary>
    public ConnectorSettings LoadFrom(TORLATIX.FlexiCapture.IDocumentDefinitionInfo info, DmsConnectorType type)
    {
      string directory = getSettingsFolder(type);

      // Try to find the file containing settings for the project and document definition
      var fileName = Path.Combine(directory, FCT.ScriptContext.Project.Name + "_" + info.Name + ".xml");
      
      _log.WriteInformation("File name with the settings was generated: " + fileName);

      // If the file doesn't exist, load the settings from the default settings file 
      if (!System.IO.File.Exists(fileName))
      {
        fileName = Path.Combine(directory, Resources.DefaultConfigFileName);

        _log.WriteInformation(
            "File with connector settings wasn't found. " +
            "The default configuration file will be used to load the connector settings: " + fileName
          );
      }

      return loadFrom(fileName);
    }

    public ConnectorSettings LoadFrom(string path)
    {
      // If a user entered the file name, trying to find the file by the specified name
      if (System.IO.File.Exists(path))
      {
        _log.WriteInformation("File '" + path + "' exists and will be used to load the connector settings.");
      }
      else
      {
        _log.WriteInformation(
            "File '" + path + "' doesn't exist. Looking for the file in the connector settings folder..."
          );

        // Path.Combine returns path unchanged when it is absolute, so only relative names are
        // looked up in the folder; finding the folder reads the registry again.
        path = Path.Combine(getDefaultSettingsFolder(), path);

        if (!System.IO.File.Exists(path))
          throw new FileNotFoundException("Could not find the file '" + path + "'.", path);

        _log.WriteInformation("File '" + path + "' will be used to load the connector settings.");
      }

      // Load the settings from an XML file 
      return loadFrom(path);
    }

    public void SaveTo(ConnectorSettings settings, string path)
    {
      // FileMode.Create replaces the contents of an existing file or creates a new one.
      using (System.IO.Stream s = new FileStream(path, FileMode.Create))
      {
        XmlSerializer serializer = new XmlSerializer(typeof(ConnectorSettings));
        // Write result to settings.xml
        serializer.Serialize(s, settings);
      }
    }

    #region Get top-level folders, such as: bin folder, connectors settings folder

    /// <summary>
    /// Unlike the private instance method, this one does not catch errors and has no fallback
    /// version.
    /// </summary>
    public static string GetFlexiCaptureVersion()
    {
      return getFlexiCaptureVersionFromProcessInfo(new NoneLog());
    }

    private string getDefaultSettingsFolder()
    {
      DmsConnectorType type = GetDefaultConnectorType();
      return getSettingsFolder(type);
    }

    private string getSettingsFolder(DmsConnectorType type)
    {
      #region Read regestry

      RegistryKey connectorsKey = null;
      try
      {
        string connectorRegistryKey = null;
        // The version is read once and fills the chosen key's format string.
        string flexiCaptureVersion  = getFlexiCaptureVersion();
        switch (type)
        {
          case DmsConnectorType.Appian:
            connectorRegistryKey = string.Format(Settings.Default.RegistryKeyConnectorsAppian, flexiCaptureVersion);
            break;
          case DmsConnectorType.Laserfiche:
            connectorRegistryKey = string.Format(Settings.Default.RegistryKeyConnectorsLaserfiche, flexiCaptureVersion);
            break;
          case DmsConnectorType.Xero:
            connectorRegistryKey = string.Format(Settings.Default.RegistryKeyConnectorsXero, flexiCaptureVersion);
            break;
          case DmsConnectorType.MFiles:
            connectorRegistryKey = string.Format(Settings.Default.RegistryKeyConnectorsMFiles, flexiCaptureVersion);
            break;
          case DmsConnectorType.Pega:
            connectorRegistryKey = string.Format(Settings.Default.RegistryKeyConnectorsPega, flexiCaptureVersion);
            break;
          case DmsConnectorType.BluePrism:
            connectorRegistryKey = string.Format(Settings.Default.RegistryKeyConnectorsBluePrism, flexiCaptureVersion);
            break;
          case DmsConnectorType.UiPath:
            connectorRegistryKey = string.Format(Settings.Default.RegistryKeyConnectorsUiPath, flexiCaptureVersion);
            break;
          default:
            throw new NotImplementedException(
                string.Format("Work with the connector type '{0}' is not fully implemented.", type)
              );
        }

        connectorsKey = Registry.LocalMachine.OpenSubKeyUnsafe(connectorRegistryKey);
        // Uses the strict getter, so a missing settings-folder value throws
        // InvalidOperationException rather than returning a default.
        return connectorsKey.GetStringValue(Settings.Default.RegistryValueNameSettingsFolder);
      }
      finally
      {
        if (connectorsKey != null)
          connectorsKey.Close();
      }

      #endregion
    }

    #endregion

    private ConnectorSettings loadFrom(string path)
    {
      using (StreamReader reader = new StreamReader(path))
      {
        var serializer = new XmlSerializer(typeof(ConnectorSettings));
        return (ConnectorSettings)serializer.Deserialize(reader);
      }
    }

    /// <summary>
    /// Any failure while reading the process module is logged as a warning and replaced by "11.0",
    /// so the registry lookups still get a version string.
    /// </summary>
    private string getFlexiCaptureVersion()
    {
      try
      { 
        return getFlexiCaptureVersionFromProcessInfo(Log);
      }
      catch (Exception e)
      {
        Log.WriteWarning(string.Format("An error occurred while getting product version. {0}", e));
        return "11.0";
      }
    }

    private static string getFlexiCaptureVersionFromProcessInfo(ILog log)
    {
      // MainModule is the executable of the running process, so this is the version of the host
      // application rather than of this assembly.
      FileVersionInfo fileVersion = Process.GetCurrentProcess().MainModule.FileVersionInfo;
      var version = fileVersion.ProductMajorPart + "." + fileVersion.ProductMinorPart;

      log.WriteInformation("Product name: " + fileVersion.ProductName + ", Version: " + version);

      return version;
    }
  }
}
