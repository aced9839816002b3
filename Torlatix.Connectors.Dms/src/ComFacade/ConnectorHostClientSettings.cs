/*
 * A plain COM-visible holder for the host client's endpoint configuration name, serialized to XML
 * under the ConnectorHostClientSettings root.
 */
using System;
using System.Runtime.InteropServices;
using System.Xml.Serialization;

namespace Torlatix.Connectors.Dms.ComFacade
{
	[Serializable]
	[ClassInterface(ClassInterfaceType.None)]
	[ComVisible(true)]
	[XmlRoot("ConnectorHostClientSettings")]
	public class ConnectorHostClientSettings : IConnectorHostClientSettings
	{
		public string EndpointConfigurationName { get; set; }
	}
}
