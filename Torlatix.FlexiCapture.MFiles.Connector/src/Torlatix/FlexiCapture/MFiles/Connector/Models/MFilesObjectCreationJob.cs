/*
 * A document creation job extended with a root flag and an object type name.
 */
using Torlatix.Connectors.Dms.Models;

namespace Torlatix.FlexiCapture.MFiles.Connector.Models
{
    internal class MFilesObjectCreationJob : DocumentCreationJob
    {
        public bool IsRoot { get; set; }
        public string ObjectTypeName { get; set; }
    }
}
