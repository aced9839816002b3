/*
 * Base for field wrappers that forwards name, description, the required flag and the multi-value
 * flag to the wrapped Field model. TypeName is read-only here, so only the model sets it.
 */
using Torlatix.Connectors.Dms.Models;

namespace Torlatix.Connectors.Dms.ComFacade
{
	public abstract class FieldWrapper<T> : EntityWrapper<T>, IField where T : Field, new()
	{
		public FieldWrapper() : base()
		{

		}

		public FieldWrapper(T raw) : base(raw)
		{

		}

		public string Name { get { return Raw.Name; } set { Raw.Name = value; } }
		public string Description { get { return Raw.Description; } set { Raw.Description = value; } }
		public bool IsRequired { get { return Raw.IsRequired; } set { Raw.IsRequired = value; } }
		public bool IsMultiValue { get { return Raw.IsMultiValue; } set { Raw.IsMultiValue = value; } }
		public string TypeName { get { return Raw.TypeName; } }
	}
}
