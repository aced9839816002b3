/*
 * Base for wrappers of models that carry an Id, which is exposed to COM by forwarding it to Raw.
 */
using Torlatix.Connectors.Dms.Models;

namespace Torlatix.Connectors.Dms.ComFacade
{
	public abstract class EntityWrapper<T> : Wrapper<T>, IEntity where T : Entity, new()
	{
		public EntityWrapper() : base()
		{

		}

		public EntityWrapper(T raw) : base(raw)
		{

		}

		/// <summary>
		/// Builds a fresh model and copies only the Id from the given IEntity; derived classes copy
		/// their other properties themselves.
		/// </summary>
		public EntityWrapper(IEntity entity) : this()
		{
			Id = entity.Id;
		}

		public string Id
		{
			get
			{
				return Raw.Id;
			}
			set
			{
				Raw.Id = value;
			}
		}
	}
}
