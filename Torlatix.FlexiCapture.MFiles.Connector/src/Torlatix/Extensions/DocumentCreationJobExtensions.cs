/*
 * Maps a generic document creation job onto an object creation job, copying name, content,
 * template, fields, creation policy and custom settings, and adding the caller's object type name
 * and root flag.
 */
using Torlatix.Connectors.Dms.Models;
using Torlatix.FlexiCapture.MFiles.Connector.Models;

namespace Torlatix.Extensions
{
    internal static class DocumentCreationJobExtensions
    {
        public static MFilesObjectCreationJob ToMFilesJob(this DocumentCreationJob job, string objectTypeName, bool isRoot)
        {
            return new MFilesObjectCreationJob
            {
                IsRoot = isRoot,
                ObjectTypeName = objectTypeName,
                Name = job.Name,
                Content = job.Content,
                Template = job.Template,
                Fields = job.Fields,
                CreationPolicy = job.CreationPolicy,
                CustomDmsSettings = job.CustomDmsSettings
            };
        }
    }
}
