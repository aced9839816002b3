/*
 * A sealed public subclass of the server connector that adds no members.
 */
namespace Torlatix.FlexiCapture.MFiles.Connector
{
    public sealed class ServConnector : Torlatix.Connectors.Dms.Abstractions.ServerConnector
    {
    }
}
