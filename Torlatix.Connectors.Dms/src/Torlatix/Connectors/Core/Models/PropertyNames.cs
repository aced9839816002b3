/*
 * Holds the string keys of properties that customize export, and lists them all through
 * reflection.
 */
using System.Collections.Generic;
using System.Linq;

namespace Torlatix.Connectors.Core.Models
{
	#region VeldaniaConnectorModels

	#region public constants

	/// <summary>
	/// This class holds names of properties customizing export behavior.
	/// </summary>
	public static class PropertyNames
	{
		/// <summary>
		/// Reflects over the public static fields on every access, so a new field joins this list
		/// without further edits; All is a property, so it is left out, and the order is not
		/// guaranteed.
		/// </summary>
		public static IEnumerable<string> All {get{return typeof(PropertyNames).GetFields(System.Reflection.BindingFlags.Static |System.Reflection.BindingFlags.Public).Select(fi=> fi.GetValue(null).ToString()); }}

		/// <summary>
		/// Each value equals its field name.
		/// </summary>
		public static readonly string Repository = "Repository";
		public static readonly string FolderPath = "FolderPath";
		public static readonly string FileName = "FileName";
		public static readonly string FileNameWithoutExtension = "FileNameWithoutExtension";
		public static readonly string Template = "Template";
		public static readonly string WasVerified = "WasVerified";
		public static readonly string BatchOwner = "BatchOwner";
	}
	#endregion public constants
    #endregion VeldaniaConnectorModels
}
