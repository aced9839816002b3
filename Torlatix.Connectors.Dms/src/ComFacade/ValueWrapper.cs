/*
 * Base for wrappers whose model derives from Value; apart from that constraint it adds nothing to
 * Wrapper.
 */
using Torlatix.Connectors.Dms.Models;

namespace Torlatix.Connectors.Dms.ComFacade
{
	public abstract class ValueWrapper<T> : Wrapper<T> where T : Value, new()
	{
		public ValueWrapper() : base()
		{
		}

		public ValueWrapper(T raw) : base(raw)
		{
		}
	}
}
