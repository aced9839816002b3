/*
 * Adds a default value, typed by TValue (for example decimal or DateTime), to the field wrapper
 * and stores it in the model's DefaultValue.
 */
using Torlatix.Connectors.Dms.Models;

namespace Torlatix.Connectors.Dms.ComFacade
{
	public abstract class TypedFieldWrapper<TField, TValue> : FieldWrapper<TField> where TField: TypedField<TValue>, new()
	{
		public TypedFieldWrapper()
			: base()
		{

		}

		public TypedFieldWrapper(TField raw)
			: base(raw)
		{

		}

		public TValue DefaultValue { get { return Raw.DefaultValue; } set { Raw.DefaultValue = value; } }
	}
}
