/*
 * Exposes to COM how a name conflict is resolved when a document is created, stored straight in
 * the wrapped model. No constructor is declared, so each instance wraps a fresh model.
 */
using Torlatix.Connectors.Dms.Models;
using System.Runtime.InteropServices;

namespace Torlatix.Connectors.Dms.ComFacade
{
	[ClassInterface(ClassInterfaceType.None)]
	[ComVisible(true)]
	public class DocumentCreationPolicy : ValueWrapper<Models.DocumentCreationPolicy>, IDocumentCreationPolicy
	{
		public NameConflictResolution NameConflictResolution
		{
			get
			{
				return Raw.NameConflictResolution;
			}
			set
			{
				Raw.NameConflictResolution = value;
			}
		}
	}
}
