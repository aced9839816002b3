/*
 * Creates connector objects for a chosen connector type by loading a class at run time from a
 * separate assembly. Each type maps to an assembly name and a namespace, and the class name is
 * RepoConnector or ServConnector depending on whether a repository or a server connector is
 * requested. The public switch picks a per-type helper, which joins the namespace and class name
 * and hands them to a shared reflection helper. A new instance is made on every call, nothing is
 * cached, and any loading or cast failure reaches the caller.
 */
using System;
using System.Reflection;

using Torlatix.Connectors.Dms.Abstractions;
using Torlatix.Connectors.Dms.ComFacade;

namespace Torlatix.Connectors.Dms.Models
{
  /// <summary>
  /// Factory for creating an instance of connectors.
  /// </summary> 
  class ConnectorFactory
  {
    #region Constants: Thie class name, Namespaces

    /// <summary>
    /// Every connector assembly must expose classes with these two names under its namespace, or
    /// creation fails.
    /// </summary>
    private static readonly string _repoConnectorClassName = "RepoConnector";
    private static readonly string _servConnectorClassName = "ServConnector";
    
    /// <summary>
    /// A namespace is joined with a class name, so the Xero namespace plus ServConnector gives
    /// Torlatix.Connectors.XeroConnector.ServConnector.
    /// </summary>
    private static readonly string _appianNamespace       = "Torlatix.Connectors.AppianConnector";
    private static readonly string _mFilesNamespace       = "Torlatix.FlexiCapture.MFiles.Connector";
    private static readonly string _bluePrismNamespace    = "Torlatix.Connectors.BluePrism";
    private static readonly string _laserficheNamespace   = "Torlatix.Connectors.LaserficheConnector";
    private static readonly string _pegaNamespace         = "Torlatix.Connectors.PegaConnector";
    private static readonly string _uiPathNamespace       = "Torlatix.Connectors.UiPath";
    private static readonly string _xeroNamespace         = "Torlatix.Connectors.XeroConnector";

    #endregion

    #region Constants: Assembly names

    /// <summary>
    /// These assembly names are passed to the loader, so each assembly must be findable by the
    /// runtime's normal assembly resolution. For M-Files the assembly name and the namespace are
    /// the same string.
    /// </summary>
    private static readonly string _appianAssemblyName        = "AppianConnector";
    private static readonly string _mFilesAssemblyName        = "Torlatix.FlexiCapture.MFiles.Connector";
    private static readonly string _bluePrismAssemblyName     = "BluePrismConnector";
    private static readonly string _laserficheAssemblyName    = "LaserficheConnector";
    private static readonly string _pegaAssemblyName          = "PegaConnector";
    private static readonly string _uiPathAssemblyName        = "UiPathConnector";
    private static readonly string _xeroAssemblyName          = "XeroConnector";

    #endregion

    #region IServerConnector

    /// <summary>
    /// Adding a connector type takes a pair of constants above, a case here and a case in
    /// CreateRepositoryConnector.
    /// </summary>
    public static IServerConnector CreateServerConnector(DmsConnectorType type)
    {
      switch (type)
      {
        case DmsConnectorType.Appian: return getAppianServConnector();
        case DmsConnectorType.Laserfiche: return getLaserficheServConnector();
        case DmsConnectorType.Xero: return getXeroServConnector();
        case DmsConnectorType.MFiles: return getMFilesServConnector();
        case DmsConnectorType.Pega: return getPegaServConnector();
        case DmsConnectorType.BluePrism: return getBluePrismServConnector();
        case DmsConnectorType.UiPath: return getUiPathServConnector();
        // Reached for any DmsConnectorType value not listed above, including undefined numeric
        // values cast to the enum.
        default:
          throw new NotImplementedException(string.Format("Not implemented connector type {0}.", type));
      }
    }

    private static IServerConnector getAppianServConnector()
    {
      return getServConnector(_appianAssemblyName, _appianNamespace + "." + _servConnectorClassName);
    }

    private static IServerConnector getLaserficheServConnector()
    {
      return getServConnector(_laserficheAssemblyName, _laserficheNamespace + "." + _servConnectorClassName);
    }

    private static IServerConnector getXeroServConnector()
    {
      return getServConnector(_xeroAssemblyName, _xeroNamespace + "." + _servConnectorClassName);
    }

    private static IServerConnector getMFilesServConnector()
    {
      return getServConnector(_mFilesAssemblyName, _mFilesNamespace + "." + _servConnectorClassName);
    }

    private static IServerConnector getPegaServConnector()
    {
      return getServConnector(_pegaAssemblyName, _pegaNamespace + "." + _servConnectorClassName);
    }

    private static IServerConnector getBluePrismServConnector()
    {
      return getServConnector(_bluePrismAssemblyName, _bluePrismNamespace + "." + _servConnectorClassName);
    }

    private static IServerConnector getUiPathServConnector()
    {
      return getServConnector(_uiPathAssemblyName, _uiPathNamespace + "." + _servConnectorClassName);
    }

    #endregion

    #region IRepositoryConnector

    /// <summary>
    /// Mirrors CreateServerConnector with the same type-to-assembly mapping, but builds the
    /// RepoConnector class name.
    /// </summary>
    public static IRepositoryConnector CreateRepositoryConnector(DmsConnectorType type)
    {
      switch (type)
      {
        case DmsConnectorType.Appian: return getAppianRepoConnector();
        case DmsConnectorType.Laserfiche: return getLaserficheRepoConnector();
        case DmsConnectorType.Xero: return getXeroRepoConnector();
        case DmsConnectorType.MFiles: return getMFilesRepoConnector();
        case DmsConnectorType.Pega: return getPegaRepoConnector();
        case DmsConnectorType.BluePrism: return getBluePrismRepoConnector();
        case DmsConnectorType.UiPath: return getUiPathRepoConnector();
        default:
          throw new NotImplementedException(string.Format("Not implemented connector type {0}.", type));
      }
    }

    private static IRepositoryConnector getAppianRepoConnector()
    {
      return getRepoConnector(_appianAssemblyName, _appianNamespace + "." + _repoConnectorClassName);
    }

    private static IRepositoryConnector getLaserficheRepoConnector()
    {
      return getRepoConnector(_laserficheAssemblyName, _laserficheNamespace + "." + _repoConnectorClassName);
    }

    private static IRepositoryConnector getXeroRepoConnector()
    {
      return getRepoConnector(_xeroAssemblyName, _xeroNamespace + "." + _repoConnectorClassName);
    }

    private static IRepositoryConnector getMFilesRepoConnector()
    {
      return getRepoConnector(_mFilesAssemblyName, _mFilesNamespace + "." + _repoConnectorClassName);
    }

    private static IRepositoryConnector getPegaRepoConnector()
    {
      return getRepoConnector(_pegaAssemblyName, _pegaNamespace + "." + _repoConnectorClassName);
    }

    private static IRepositoryConnector getBluePrismRepoConnector()
    {
      return getRepoConnector(_bluePrismAssemblyName, _bluePrismNamespace + "." + _repoConnectorClassName);
    }

    private static IRepositoryConnector getUiPathRepoConnector()
    {
      return getRepoConnector(_uiPathAssemblyName, _uiPathNamespace + "." + _repoConnectorClassName);
    }

    #endregion
    
    private static IServerConnector getServConnector(string assemblyName, string className)
    {
      // Activator.CreateInstance with an assembly name and a type name loads the assembly, calls
      // the public parameterless constructor and returns an ObjectHandle; Unwrap yields the
      // object, and the cast throws InvalidCastException if the class does not implement
      // IServerConnector.
      return (IServerConnector)Activator.CreateInstance(assemblyName, className).Unwrap();
    }

    private static IRepositoryConnector getRepoConnector(string assemblyName, string className)
    {
      // Follows the same loading path as getServConnector; the cast requires the loaded class to
      // implement IRepositoryConnector.
      return (IRepositoryConnector)Activator.CreateInstance(assemblyName, className).Unwrap();
    }

  }
}
