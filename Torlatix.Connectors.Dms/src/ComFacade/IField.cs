/*
 * Common shape of every repository field for COM: identity, name, description, required and
 * multi-value flags, and a read-only type name.
 */
using System.Runtime.InteropServices;

namespace Torlatix.Connectors.Dms.ComFacade
{
	[InterfaceType(ComInterfaceType.InterfaceIsDual)]
	[ComVisible(true)]
	public interface IField : IEntity
	{
		string Name { get; set; }

		string Description { get; set; }

		bool IsRequired { get; set; }

		bool IsMultiValue { get; set; }

		string TypeName { get; }
	}
}
