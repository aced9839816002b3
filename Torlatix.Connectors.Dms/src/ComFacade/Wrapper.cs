/*
 * Holds the model in Raw; with no argument it creates a new T.
 */
namespace Torlatix.Connectors.Dms.ComFacade
{
	public abstract class Wrapper<T> where T: new()
	{
		public Wrapper() : this(new T()) { }

		public Wrapper(T raw)
		{
			Raw = raw;
		}

		internal virtual T Raw { get; set; }
	}
}
